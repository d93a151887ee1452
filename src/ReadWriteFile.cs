/*
 * Saves and loads objects with BinaryFormatter, in two places: under the persistent data path with
 * the ".sk" extension, or as a ".txt" file under Assets/Resources. Save errors are caught and
 * logged, not thrown.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

public class ReadWriteFile{
	
	public const string defaultExtention = ".sk";
	

	public static void Save<T>(T data, string fileName)
	{
		try {
			BinaryFormatter bf = new BinaryFormatter ();
			using FileStream f = File.Create (Application.persistentDataPath + "/" + fileName + defaultExtention);
			bf.Serialize (f, data);
			f.Close ();
		} catch (Exception e) {
			Debug.Log ("Luu loi! " + e.Message);
		}
	}
	public static T Read<T>(string fileName)
	{
		if (File.Exists (Application.persistentDataPath + "/" + fileName + defaultExtention)) {
			BinaryFormatter bf = new BinaryFormatter ();
			using FileStream f = File.Open (Application.persistentDataPath + "/" + fileName + defaultExtention, FileMode.Open);
			T data = (T)bf.Deserialize (f);
			f.Close ();
			return data;
		}
		// With no file present, this converts null to T, which gives null when T is a reference
		// type.
		return (T)Convert.ChangeType(null,typeof(T));
	}

	//Luu file vao Resources
	public static void SaveToResources<T>(T data,string fileName)
	{
		try {
			BinaryFormatter bf = new BinaryFormatter();
			// The ".txt" extension lets Resources.Load in ReadFromResources load the file as a
			// TextAsset by its name alone.
			using (FileStream f = new FileStream("Assets/Resources/" + fileName + ".txt",FileMode.Create))
			{
				bf.Serialize(f,data);
				f.Close();
				f.Dispose();
			}
		} catch (Exception e) {
			
			Debug.Log ("Luu loi! " + e.Message);
		}
		
	}
	public static T ReadFromResources<T>(string  fileName)
	{
		// The name is passed without an extension, as Resources.Load expects.
		TextAsset f =  Resources.Load(fileName) as TextAsset;


		if(f != null)
		{
			Stream stream = new MemoryStream(f.bytes);
			BinaryFormatter bf = new BinaryFormatter();
			T data = (T) bf.Deserialize(stream);
			stream.Close();
			return data;
		}
		return (T)Convert.ChangeType(null,typeof(T));
		
	}
}
