/*
 * Writes objects of any reference type to files with DataContractSerializer and reads them back.
 * Load returns null when the file is missing or reading throws, and in that case it logs the
 * exception message.
 */
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

public class Serializer
{
    public static T Load<T>(string filename) where T : class
    {
        if (File.Exists(filename))
        {
            try
            {
                using (Stream stream = File.OpenRead(filename))
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                    // The as cast yields null instead of throwing when the object read is not a T.
                    return serializer.ReadObject(stream) as T;
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        else
        {
            return null;
        }
        return null;
    }

    public static void Save<T>(string filename, T data) where T : class
    {
        // File.Create replaces any existing file's contents.
        using (Stream stream = File.Create(filename))
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            serializer.WriteObject(stream, data);
        }
    }
}
