/*
 * Wraps EasySave with typed read and write helpers and stores an all-puzzles-unlocked flag. The
 * flag is a one-element string array in its own file and counts as set only when that element
 * equals a fixed marker. A missing or empty file reads as locked. The array readers check that the
 * file exists and return null when it doesn't, while ReadIntFile calls the loader directly.
 */
using UnityEngine;

[System.Serializable]
public class DataStorage : MonoBehaviour {
	
    [System.NonSerialized]
    private static string ANIMATED_PUZZLE_SAVE_FILE_NAME = "animatedToddlerPuzzlesPeople.fcx";


    [System.NonSerialized]
    private static string ALL_PUZZLES_UNLOCKED_AUTH_STRING = "dkJg73";

    public static bool AreAllPuzzlesUnlocked()
	{
        if (!EasySave.fileExists(ANIMATED_PUZZLE_SAVE_FILE_NAME))
        {
            return false;
        }

        string[] puzzleSaveData = ReadStringArrayFile(ANIMATED_PUZZLE_SAVE_FILE_NAME);

        // An empty array also reads as locked.
        if (0 == puzzleSaveData.Length)
        {
            return false;
        }

        return puzzleSaveData[0].Equals(ALL_PUZZLES_UNLOCKED_AUTH_STRING);
	}
	
    public static void SetAllPuzzlesUnlocked(bool isUnlocked)
    {
        string[] puzzleSaveData = new string[1];

        if (isUnlocked)
        {
			puzzleSaveData[0] = ALL_PUZZLES_UNLOCKED_AUTH_STRING;
        }
        else
        {
			// Any value other than the marker fails the Equals check, so writing false locks the
			// puzzles again.
			puzzleSaveData[0] = "abc123";//corrupt so it won't authenticate
        }

        WriteStringArrayFile(ANIMATED_PUZZLE_SAVE_FILE_NAME, puzzleSaveData);
    }

    public static bool FileExists(string fileName)
    {
        return EasySave.fileExists(fileName);
    }

    public static bool CanWriteFiles()
    {
        // The probe file is removed first, so a leftover copy cannot make the check below pass
        // without a new write.
        string testWriteFileName = "writeCheck.txt";

        if(EasySave.fileExists(testWriteFileName))
        {
            EasySave.deleteFile(testWriteFileName);

            // A probe that survives deletion means storage can't be changed, so the method reports
            // false.
            if(EasySave.fileExists(testWriteFileName))
            {
                return false;
            }
        }

        EasySave.saveString("abcdef", testWriteFileName);

        if (EasySave.fileExists(testWriteFileName))
        {
            // The probe is deleted again after a successful write.
            EasySave.deleteFile(testWriteFileName);

            return true;
        }

        return false;
    }

    public static int ReadIntFile(string fileName)
    {
        return EasySave.loadInt(fileName);
    }

    public static void WriteIntFile(string fileName, int data)
    {
        EasySave.saveInt(data, fileName);
    }

    public static int[] ReadIntArrayFile(string fileName)
    {
        return EasySave.fileExists(fileName) ? EasySave.loadIntArray(fileName) : null;
    }

    public static void WriteIntArrayFile(string fileName, int[] data)
    {
        EasySave.save(data, fileName);
    }

    public static float[] ReadFloatArrayFile(string fileName)
    {
        return EasySave.fileExists(fileName) ? EasySave.loadFloatArray(fileName) : null;
    }

    public static void WriteFloatArrayFile(string fileName, float[] data)
    {
        EasySave.save(data, fileName);
    }

    public static bool[] ReadBooleanArrayFile(string fileName)
    {
        return EasySave.fileExists(fileName) ? EasySave.loadBoolArray(fileName) : null;
    }

    public static void WriteBooleanArrayFile(string fileName, bool[] data)
    {
        EasySave.save(data, fileName);
    }

    public static string[] ReadStringArrayFile(string fileName)
    {
        return EasySave.fileExists(fileName) ? EasySave.loadStringArray(fileName) : null;
    }

    public static void WriteStringArrayFile(string fileName, string[] data)
    {
        EasySave.save(data, fileName);
    }
}
