/*
 * Drives a running game through GameDriver to test the high-score table and the neighbourhood map
 * loader. The score test starts from an empty table and fills it. It then checks that the save
 * file appears only when the table changes, and reads that file back with SoapFormatter. The map
 * test overwrites the shipped map XML with crafted content and loads it twice, once valid and once
 * with an unknown model. A finally block always writes back the original bytes, so later tests see
 * the real map.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Soap;
using Microsoft.Xna.Framework;
using Xunit;

namespace Hideout.Tests
{
    public partial class RuleTests
    {
        // HighScoresObject: fewer than ten take any positive score; a full table drops its lowest; a tie stays out; saved only on change.
        [Fact]
        public void HighScoresKeepTheBestTenAndSaveOnChange()
        {
            GameDriver.Run(game =>
            {
                game.Start();
                HighScoresObject table = game.Core.HighScoresObject;
                // Score 0 is not positive, so it is refused, and no save file exists yet.
                table.TryToAddHighScore(game.Core, new HighScore { Name = "Zero", Score = 0 });
                Assert.False(File.Exists("HighScores.sav"));
                // Scores go in from 100 down to 10; until ten entries exist the lowest score reads
                // as 0, so every one of them is accepted whatever its size.
                for (int i = 10; i >= 1; i--)
                {
                    Assert.Equal(0, table.GetLowestHighScore().Score);
                    table.TryToAddHighScore(game.Core, new HighScore { Name = "P" + i, Level = i, Score = i * 10 });
                }
                Assert.Equal(10, table.GetLowestHighScore().Score);
                // Removing the file lets the next assertion prove that a rejected tie writes
                // nothing.
                File.Delete("HighScores.sav");
                table.TryToAddHighScore(game.Core, new HighScore { Name = "Tie", Score = 10 });
                Assert.False(File.Exists("HighScores.sav"));
                // 55 beats the lowest score of 10, so 10 drops out and the list stays in ascending
                // order with 55 between 50 and 60.
                table.TryToAddHighScore(game.Core, new HighScore { Name = "New", Level = 2, Score = 55 });
                int[] expected = { 20, 30, 40, 50, 55, 60, 70, 80, 90, 100 };
                Assert.Equal(expected, table.HighScoresList.Select(h => h.Score));
                Assert.Equal(20, table.GetLowestHighScore().Score);
                using (Stream s = File.OpenRead("HighScores.sav"))
                {
                    // The file holds the whole table object, so reading it back checks both the
                    // order and that Name and Level survive the save.
                    HighScoresObject saved = (HighScoresObject)new SoapFormatter().Deserialize(s);
                    Assert.Equal(expected, saved.HighScoresList.Select(h => h.Score));
                    Assert.Contains(saved.HighScoresList, h => h.Name == "New" && h.Level == 2);
                }
            });
        }

        // NBHood map parsing: a bad translation half becomes 0, degrees become radians, hiding places count the kids,
        // flower patches and the terrain don't collide, and an unknown model name stops the load naming it.
        [Fact]
        public void MapParsingOfTranslationsAndModelNames()
        {
            GameDriver.Run(game =>
            {
                game.Start();
                string path = Path.Combine("Content", Path.Combine("Maps", "AlphaTest.xml"));
                // The original bytes are kept so the finally block can restore the map whatever
                // the assertions do.
                byte[] shipped = File.ReadAllBytes(path);
                // The translation text gives x then z with y left at 0, so "12.5,abc" becomes
                // (12.5, 0, 0) and "nocomma" becomes the zero vector; a rotation of 90 becomes
                // PiOver2, and the two hiding places give MaxNumKids 2.
                const string head = "<NBHood><MapArea><minX>-10</minX><maxX>90.5</maxX><minZ>0</minZ><maxZ>80</maxZ></MapArea>"
                    + "<PlayerStart><trans>12.5,abc</trans><rot>90</rot></PlayerStart><Terrain>GroundMap1</Terrain>"
                    + "<Powerups><Powerup><trans>nocomma</trans></Powerup></Powerups><HidingPlaces>"
                    + "<HidingPlace><trans>3,4</trans><rot>180</rot></HidingPlace><HidingPlace><trans>5,6</trans><rot>0</rot></HidingPlace>"
                    + "</HidingPlaces><Environment><Object><name>FlowerPatchRed</name><trans>1,2</trans><rot>0</rot></Object>";
                try
                {
                    File.WriteAllText(path, head + "<Object><name>Tree</name><trans>x,7</trans><rot>0</rot></Object></Environment></NBHood>");
                    NBHood map = new NBHood(game.Core, null, NBHood.NBHoodType.Level1);
                    map.Initialize();
                    Assert.Equal(new[] { -10f, 90.5f, 0f, 80f }, new[] { map.MinX, map.MaxX, map.MinZ, map.MaxZ });
                    Assert.Equal(new Vector3(12.5f, 0, 0), map.StartPosition);
                    Assert.Equal(MathHelper.PiOver2, map.StartOrientation, 4);
                    Assert.Equal(Vector3.Zero, map.PowerupLocations.Single().position);
                    Assert.Equal(2, map.MaxNumKids);
                    Assert.Equal(MathHelper.Pi, map.HidingPlaces[0].orientation, 4);
                    // Of the three environment entries, only the last one, the tree, is
                    // collidable.
                    Assert.Equal(new[] { false, false, true }, map.Environment.Select(o => o.IsCollidable));
                    // The tree's "x,7" parses as x 0 and z 7.
                    Assert.Equal(new Vector3(0, 0, 7), map.Environment[2].Position);

                    File.WriteAllText(path, head + "<Object><name>Spaceship</name><trans>1,1</trans><rot>0</rot></Object></Environment></NBHood>");
                    NBHood bad = new NBHood(game.Core, null, NBHood.NBHoodType.Level1);
                    // The load stops with an ArgumentOutOfRangeException whose message carries the
                    // looked-up key env_Spaceship.
                    ArgumentOutOfRangeException e = Assert.Throws<ArgumentOutOfRangeException>(() => bad.Initialize());
                    Assert.Contains("env_Spaceship", e.Message);
                }
                finally
                {
                    File.WriteAllBytes(path, shipped);
                }
            });
        }
    }
}
