/*
 * Checks the LetsPlay application's localization. The tests cover registration through boot, the
 * one-registration rule, locale choice from saved prefs or the system language, refusal of unknown
 * locales, key fallback and creation of a missing text file. Most tests build a fresh application
 * through NewLocalization instead of using the registered one.
 */
using System;
using System.IO;
using Cysharp.Threading.Tasks;
using Solbetor.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartRegistersTheLetsPlayLocalizationWithTheSystemLanguageTexts()
        {
            Engine.Boot();

            var localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();

            // Boot picked English, so the English text comes back.
            Assert.Equal("en", localization.Locale);
            Assert.Equal("Back", localization.Get("back_menu_key"));
        }

        [Fact]
        public void ASecondRegistrationThrows()
        {
            Engine.Boot();

            // Only one application may be registered; a second registration throws.
            Assert.Throws<InvalidOperationException>(() => TaltaLorApplication.Register(new Game.LetsPlay.LetsPlayApplication("LetsPlay_")));
        }

        [Fact]
        public void ALocaleSavedInPlayerPrefsWinsOverTheSystemLanguage()
        {
            Engine.Fresh();
            // The prefs key is "Localization." followed by the application's prefix.
            PlayerPrefs.SetString("Localization.LetsPlay_", "ru");

            var localization = NewLocalization(SystemLanguage.English);

            Assert.Equal("ru", localization.Locale);
            Assert.Equal("Назад", localization.Get("back_menu_key"));
        }

        [Fact]
        public void ALocaleOutsideTheListIsRefusedAndTheCurrentOneKept()
        {
            Engine.Fresh();
            var localization = NewLocalization(SystemLanguage.Russian);
            var changed = 0;
            localization.OnLocaleChanged += () => changed++;

            Assert.False(localization.SetLocale("de"));
            Assert.Equal("ru", localization.Locale);
            // The prefs already hold "ru" though the test set only the system language, so
            // initialization stores the chosen locale; the refused call changes neither it nor the
            // event count.
            Assert.Equal("ru", PlayerPrefs.GetString("Localization.LetsPlay_"));
            Assert.Equal(0, changed);
        }

        [Fact]
        public void AKeyMissingFromTheFileComesBackAsTheKey()
        {
            Engine.Fresh();
            var localization = NewLocalization(SystemLanguage.English);

            // Get falls back to the key itself, while TryGet reports the miss.
            Assert.Equal("no_such_key", localization.Get("no_such_key"));
            Assert.False(localization.TryGet("no_such_key", out _));
        }

        [Fact]
        public void AMissingFileIsCreatedWithItsHeader()
        {
            // A fresh GUID folder under the temp path means the file never exists beforehand.
            var path = Path.Combine(Path.GetTempPath(), "LetsPlayTests", Guid.NewGuid().ToString("N"), "x_localization.txt");
            var source = new TaltaLorTextLocalizationSource(path, new[] { "en", "ru" });

            Assert.True(source.TryLoad("ru", out var values));
            Assert.Empty(values);
            // The created file holds only the header: the word key, then each locale, joined with
            // semicolons.
            Assert.Equal(new[] { "key;en;ru" }, File.ReadAllLines(path));
        }

        private static ITaltaLorLocalization NewLocalization(SystemLanguage system)
        {
            // The system language is set before construction so that initialization sees it.
            Application.systemLanguage = system;
            var application = new Game.LetsPlay.LetsPlayApplication("LetsPlay_");
            // The task is dropped with Forget and the localization is read straight after, without
            // awaiting.
            application.InitializeAsync().Forget();
            return application.Get<ITaltaLorLocalization>();
        }
    }
}
