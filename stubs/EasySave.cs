// Stand-in for the EasySave plugin: saves and loads values as JSON files under Application.persistentDataPath.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class EasySave {

	public static bool fileExists(string fileName)
	{
		return File.Exists(PathOf(fileName));
	}

	public static void deleteFile(string fileName)
	{
		try
		{
			string path = PathOf(fileName);

			if(File.Exists(path)) File.Delete(path);
		}catch(Exception e){
			Debug.LogError("EasySave: could not delete " + fileName + ": " + e.Message);
		}
	}

	public static void saveString(string value, string fileName)
	{
		Write(value, fileName);
	}

	public static void saveInt(int value, string fileName)
	{
		Write(value, fileName);
	}

	public static int loadInt(string fileName)
	{
		return Read<int>(fileName);
	}

	public static void save(int[] value, string fileName)
	{
		Write(value, fileName);
	}

	public static void save(float[] value, string fileName)
	{
		Write(value, fileName);
	}

	public static void save(bool[] value, string fileName)
	{
		Write(value, fileName);
	}

	public static void save(string[] value, string fileName)
	{
		Write(value, fileName);
	}

	public static int[] loadIntArray(string fileName)
	{
		return Read<int[]>(fileName);
	}

	public static float[] loadFloatArray(string fileName)
	{
		return Read<float[]>(fileName);
	}

	public static bool[] loadBoolArray(string fileName)
	{
		return Read<bool[]>(fileName);
	}

	public static string[] loadStringArray(string fileName)
	{
		return Read<string[]>(fileName);
	}

	private static string PathOf(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	private static void Write<T>(T value, string fileName)
	{
		try
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(PathOf(fileName), JsonSerializer.Serialize(value));
		}catch(Exception e){
			// The save is lost and no file is left, as on a device whose storage can't be written.
			Debug.LogError("EasySave: could not save " + fileName + ": " + e.Message);
		}
	}

	private static T Read<T>(string fileName)
	{
		return JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(fileName)));
	}
}
