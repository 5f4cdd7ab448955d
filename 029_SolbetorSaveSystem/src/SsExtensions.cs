/*
 * Register and unregister helpers that track registration in a flag owned by the caller, so
 * repeated calls add or remove an object at most once.
 */
using System.Runtime.CompilerServices;

namespace Solbetor.SaveSystem
{
    public static class SsExtensions
    {
        public static void ExtTryUnRegister(this SsSaveSystem saveSystem, ISsSaveable saveable, ref bool registered)
        {            
            if (!registered)
            {
                return;
            }            

            saveSystem.Unregister(saveable);
            registered = false;
        }

        public static void ExtTryRegister(this SsSaveSystem saveSystem, ISsSaveable saveable, ref bool registered)
        {
            if (saveSystem == null)
            {
                return;
            }

            if (registered)
            {
                return;
            }            

            // The flag flips only after Register returns, so a blank or duplicate ID that throws
            // leaves it false.
            saveSystem.Register(saveable);
            registered = true;
        }
    }
}
