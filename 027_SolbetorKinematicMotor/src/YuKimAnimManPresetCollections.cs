/*
 * Builds, on first use, a table that maps each YuKimAnimManPreset to a color for every body part.
 * Init fills each preset by calling CreateColorMap with four tones: body, clothes, shoes and eyes.
 * CreateColorMap spreads those tones over the fifteen body parts, so a preset can vary only those
 * four colors. YuKimAnimManSkinnedMeshRenderer reads PresetColors to tint its material slots.
 * Every access returns the same dictionary instances, so changing an entry changes it for every
 * later reader.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    public static class YuKimAnimManPresetCollections
    {
        /// <summary>
        /// Null until PresetColors is first read; after that it holds the table Init built.
        /// </summary>
        private static Dictionary<YuKimAnimManPreset, Dictionary<YuKimAnimManBodyType, Color>> cached;

        /// <summary>
        /// The ?? builds the table only while cached is null, so later reads return the same object
        /// without calling Init again.
        /// </summary>
        public static Dictionary<YuKimAnimManPreset, Dictionary<YuKimAnimManBodyType, Color>> PresetColors =>
            cached ?? (cached = Init());

        /// <summary>
        /// Fills one entry per preset value; the indexer assignment means a repeated key would
        /// replace the earlier map rather than throw.
        /// </summary>
        private static Dictionary<YuKimAnimManPreset, Dictionary<YuKimAnimManBodyType, Color>> Init()
        {
            var dict = new Dictionary<YuKimAnimManPreset, Dictionary<YuKimAnimManBodyType, Color>>();

            // -------------------------------------------------------------------------
            // 0 Custom
            // -------------------------------------------------------------------------
            dict[YuKimAnimManPreset.Custom] = CreateColorMap(Color.black, Color.black, Color.black, Color.white);

            // -------------------------------------------------------------------------
            // 1 Animan
            // -------------------------------------------------------------------------
            dict[YuKimAnimManPreset.AnimManDefault] =
                CreateColorMap(new Color(0.485f, 0.485f, 1f), new Color(0.485f, 0.485f, 1f),
                    new Color(0.485f, 0.485f, 1f), Color.white);

            // -------------------------------------------------------------------------
            // 1000 NPC (Civilians)
            // -------------------------------------------------------------------------
            dict[YuKimAnimManPreset.Villager] =
                CreateColorMap(new Color(0.9f, 0.7f, 0.5f), new Color(0.8f, 0.6f, 0.4f), new Color(0.3f, 0.2f, 0.1f),
                    Color.black);

            // Arguments are body, clothes, shoes, eyes: Civilian gets grey clothes (0.6, 0.6, 0.6)
            // on pelvis, shoulders and legs, and near-black feet.
            dict[YuKimAnimManPreset.Civilian] =
                CreateColorMap(new Color(0.9f, 0.75f, 0.6f), new Color(0.6f, 0.6f, 0.6f), new Color(0.2f, 0.2f, 0.2f),
                    Color.black);

            // Merchant differs from Villager only in its body tone and its orange clothes (0.9,
            // 0.5, 0.1).
            dict[YuKimAnimManPreset.Merchant] =
                CreateColorMap(new Color(0.95f, 0.8f, 0.6f), new Color(0.9f, 0.5f, 0.1f), new Color(0.3f, 0.2f, 0.1f),
                    Color.black);

            // Healer has green clothes (0.2, 0.8, 0.3) and brown shoes, with black eyes like the
            // other townsfolk.
            dict[YuKimAnimManPreset.Healer] =
                CreateColorMap(new Color(0.9f, 0.8f, 0.6f), new Color(0.2f, 0.8f, 0.3f), new Color(0.3f, 0.2f, 0.1f),
                    Color.black);

            // -------------------------------------------------------------------------
            // 1004 NPC (Guards)
            // -------------------------------------------------------------------------
            dict[YuKimAnimManPreset.Guard] = CreateColorMap(new Color(0.9f, 0.75f, 0.6f), new Color(0.1f, 0.2f, 0.6f),
                new Color(0.05f, 0.05f, 0.05f), Color.black);

            // EliteGuard shares Guard's body, shoes and eyes and only deepens the clothes blue to
            // (0, 0.1, 0.8).
            dict[YuKimAnimManPreset.EliteGuard] = CreateColorMap(new Color(0.9f, 0.75f, 0.6f),
                new Color(0.0f, 0.1f, 0.8f), new Color(0.05f, 0.05f, 0.05f), Color.black);

            // ★ 정찰병 (경계가 강하지만 기동력이 좋음)
            dict[YuKimAnimManPreset.Scout] = CreateColorMap(new Color(0.9f, 0.7f, 0.5f), new Color(0.8f, 0.1f, 0.1f),
                new Color(0.05f, 0.05f, 0.05f), Color.black);

            // -------------------------------------------------------------------------
            // 1007 Soldier
            // -------------------------------------------------------------------------
            dict[YuKimAnimManPreset.MeleeFighter] = CreateColorMap(new Color(0.8f, 0.6f, 0.4f),
                new Color(0.2f, 0.2f, 0.2f), new Color(0.05f, 0.05f, 0.05f), Color.red);

            // ★ 궁수 (녹색 옷)
            dict[YuKimAnimManPreset.Archer] = CreateColorMap(new Color(0.85f, 0.7f, 0.5f),
                new Color(0.1f, 0.6f, 0.1f), new Color(0.05f, 0.05f, 0.05f), Color.black);

            // ★ 일반 병사 (정석 보병 풀 갑주)
            dict[YuKimAnimManPreset.Soldier] = CreateColorMap(new Color(0.85f, 0.7f, 0.5f),
                new Color(0.3f, 0.3f, 0.3f), new Color(0.1f, 0.1f, 0.1f), Color.black);

            // ★ 탱커 (두꺼운 중갑, 노란색 눈 포인트)
            dict[YuKimAnimManPreset.Tank] = CreateColorMap(new Color(0.8f, 0.7f, 0.6f),
                new Color(0.2f, 0.2f, 0.2f), new Color(0.05f, 0.05f, 0.05f), Color.yellow);

            // ★ 암살자 (흉악한 어두운 복색)
            dict[YuKimAnimManPreset.Assassin] = CreateColorMap(new Color(0.8f, 0.7f, 0.6f),
                new Color(0.1f, 0.0f, 0.0f), new Color(0.0f, 0.0f, 0.0f), Color.red);

            // ★ 보스 (화려한 색감 및 권위, 황금빛 포인트)
            dict[YuKimAnimManPreset.Boss] = CreateColorMap(new Color(0.95f, 0.85f, 0.7f),
                new Color(0.8f, 0.0f, 0.0f), new Color(0.05f, 0.05f, 0.05f), Color.yellow);

            // -------------------------------------------------------------------------
            // Simple Color
            // -------------------------------------------------------------------------
            dict[YuKimAnimManPreset.SimpleGreen] =
                CreateColorMap(Color.green, Color.green, Color.green, Color.black);

            // SimpleRed paints body, clothes and shoes pure red and leaves only the eyes black.
            dict[YuKimAnimManPreset.SimpleRed] = CreateColorMap(Color.red, Color.red, Color.red, Color.black);


            // All seventeen YuKimAnimManPreset values now have a map, so the white fallback in
            // GetBodyColor only applies to values outside the enum.
            return dict;
        }

        /// <summary>
        /// Expands four tones into a complete map of all fifteen body types. The map is keyed by
        /// part, so the order of the Add calls has no effect on lookups.
        /// </summary>
        private static Dictionary<YuKimAnimManBodyType, Color> CreateColorMap(Color body, Color clothes, Color shoes,
            Color eyes)
        {
            // Add throws on a duplicate key, so each body type must appear exactly once below.
            var map = new Dictionary<YuKimAnimManBodyType, Color>();
            // Pelvis, both shoulders and both leg parts take the clothes tone.
            map.Add(YuKimAnimManBodyType.Pelvis, clothes);
            // Body, head-neck, arms and hands take the body tone; Villager, for example, gives
            // them (0.9, 0.7, 0.5).
            map.Add(YuKimAnimManBodyType.Body, body);
            map.Add(YuKimAnimManBodyType.HeadNeck, body);
            map.Add(YuKimAnimManBodyType.ArmUpperLeft, body);
            map.Add(YuKimAnimManBodyType.ShoulderLeft, clothes);
            map.Add(YuKimAnimManBodyType.ArmLowerLeft, body);
            map.Add(YuKimAnimManBodyType.LegUpper, clothes);
            map.Add(YuKimAnimManBodyType.LegLower, clothes);
            // Feet alone take the shoes tone.
            map.Add(YuKimAnimManBodyType.Foots, shoes);
            map.Add(YuKimAnimManBodyType.HandLeft, body);
            // Eyes alone take the eyes tone.
            map.Add(YuKimAnimManBodyType.Eyes, eyes);
            map.Add(YuKimAnimManBodyType.ArmUpperRight, body);
            map.Add(YuKimAnimManBodyType.ShoulderRight, clothes);
            map.Add(YuKimAnimManBodyType.ArmLowerRight, body);
            map.Add(YuKimAnimManBodyType.HandRight, body);

            return map;
        }
    }
}
