/*
 * Wraps protobuf-net to turn objects into byte arrays and back. Each method catches any exception,
 * logs it and returns null or the type's default value, so callers must check the result.
 */
using UnityEngine;
using System;
using System.IO;
using ProtoBuf;


public class Serialize
{
    /// <summary>
    /// 序列化
    /// </summary>
    public static byte[] serialize<T>(T obj)
    {
        try
        {
            byte[] buffer = null;
            var stream = new MemoryStream();
            // The whole message is written into the memory stream before ToArray copies it out.
            Serializer.Serialize<T>(stream, obj);
            buffer = stream.ToArray();
            stream.Close();
            return buffer;
        }
        catch (Exception ex)
        {
            Debug.LogError("serialize err:" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    public static T deserialize<T>(byte[] buffer)
    {
        try
        {
            MemoryStream stream = new MemoryStream(buffer);
            T obj = Serializer.Deserialize<T>(stream);
            return obj;
        }
        catch (Exception ex)
        {

            // The target type is logged first, so a failing message can be matched to the type it
            // was meant for.
            Debug.Log(typeof(T));
            Debug.LogError("deserialize err:" + ex.Message);
        }
        return default(T);
    }

    public static object deserialize(byte[] buffer, Type type)
    {
        try
        {
            MemoryStream stream = new MemoryStream(buffer);
            object obj = Serializer.NonGeneric.Deserialize(type, stream);
            return obj;
        }
        catch (Exception ex)
        {
            Debug.LogError("deserialize err:" + ex.Message);
        }
        return null;
    }
}
