/*
 * Writes a serializable object graph to a file with BinaryFormatter and reads it back.
 * Serialization errors are logged and rethrown, and the stream is closed in every case. Load
 * returns an untyped object, so callers cast it to the type they saved.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Very cool persistent binary formatter
/// </summary>

public static class BinarySaver {

    public static void Save(object obj, string fileName)
    {
        

        // FileMode.Create overwrites an existing file, so each Save replaces the whole previous
        // contents.
        FileStream fs = new FileStream(fileName, FileMode.Create);
       

        BinaryFormatter bf = new BinaryFormatter();

        try
        {
            bf.Serialize(fs, obj);
        }
        catch (SerializationException e)
        {
            Debug.Log("Failed to serialize. Reason: " + e.Message);
            throw;
        }
        finally
        {
            fs.Close();
            
        }
        
    }

    public static object Load(string fileName)
    {
        // A missing file yields null instead of an exception, so callers must check for null
        // before casting.
        if (!File.Exists(fileName))
            return null;

        FileStream fs = new FileStream (fileName, FileMode.Open);
        object obj = null;
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            obj = bf.Deserialize(fs);
        }
        catch (SerializationException e)
        {
            Debug.Log("Failed to deserialize. Reason: " + e.Message);
            throw;
        }
        finally
        {
            fs.Close();
        }

        return obj;
    }
}
