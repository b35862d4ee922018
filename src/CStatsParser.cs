/*
 * Reads GameData.xml from beside the running program into one GameData the first time
 * LoadedGameData is read, then returns that same instance on every later read.
 */
using System;
using System.IO;
using System.Xml.Serialization;

/*
 * Reads the game's data file once, on first use.
 */
public static class CStatsParser
{
    private static GameData mpLoadedGameData;

    public static GameData LoadedGameData
    {
        get
        {
            if (mpLoadedGameData == null)
            {
                using (FileStream pFile = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "GameData.xml")))
                {
                    mpLoadedGameData = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(pFile);
                }
            }

            return mpLoadedGameData;
        }
    }
}
