/*
 * Static helpers that read and write whole text files, single lines, or raw bytes through
 * System.IO. Text uses the system default encoding. ReadFile and ReadStream return null for a
 * missing file, and every write first creates the parent directory through CheckDirectory.
 */
using System.IO;
using System.Collections.Generic;

public class FileManager
{
    public static bool Exits(string path)
    {
        return File.Exists(path);
    }

    public static void Delete(string path)
    {
        File.Delete(path);
    }

    /// <summary>
    /// Lazy: the file opens when enumeration starts and closes when enumeration finishes or the
    /// enumerator is disposed. A missing file therefore throws at that point, not when this method
    /// is called.
    /// </summary>
    public static IEnumerable<string> ReadLine(string path)
    {
        using (StreamReader sr = new StreamReader(path, System.Text.Encoding.Default))
        {
            while (!sr.EndOfStream)
            {
                yield return sr.ReadLine();
            }
            sr.Close();
            sr.Dispose();
        }
    }

    public static string ReadFile(string path)
    {
        if (!Exits(path))
            return null;
        using (StreamReader sr = new StreamReader(path, System.Text.Encoding.Default))
        {
            string text = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            return text;
        }
    }

    /// <summary>
    /// With append false the file is overwritten, and a line terminator is written after content.
    /// </summary>
    public static void WriteLine(string path, string content, bool append = false)
    {
        CheckDirectory(path, true);
        using (StreamWriter sw = new StreamWriter(path, append, System.Text.Encoding.Default))
        {
            sw.WriteLine(content);
            sw.Flush();
            sw.Close();
            sw.Dispose();
        }
    }

    public static void WriteFile(string path, string content, bool append = false)
    {
        CheckDirectory(path, true);
        using (StreamWriter sw = new StreamWriter(path, append, System.Text.Encoding.Default))
        {
            sw.Write(content);
            sw.Flush();
            sw.Close();
            sw.Dispose();
        }
    }

    /// <summary>
    /// FileMode.Create replaces any existing file.
    /// </summary>
    public static void SaveStream(string path, byte[] data)
    {
        CheckDirectory(path, true);
        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            fs.Write(data, 0, data.Length);
            fs.Flush();
            fs.Close();
            fs.Dispose();
        }
    }

    public static byte[] ReadStream(string path)
    {
        if (!Exits(path))
            return null;
        using (FileStream fs = new FileStream(path, FileMode.Open))
        {
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, (int)fs.Length);
            fs.Close();
            fs.Dispose();
            return bytes;
        }
    }

    /// <summary>
    /// Uses the last '/' if there is one, otherwise the last '\\', so "save/data.txt" checks
    /// "save". A path with neither separator returns true. The result reports whether the folder
    /// existed before this call, so it returns false even after creating the folder.
    /// </summary>
    public static bool CheckDirectory(string path, bool autoCreat = false)
    {
        int last = path.LastIndexOf('/');
        last = last < 0 ? path.LastIndexOf('\\') : last;
        if (last < 0)
            return true;
        path = path.Substring(0, last);
        bool exits = Directory.Exists(path);
        if (!exits && autoCreat)
        {
            Directory.CreateDirectory(path);
        }
        return exits;
    }
}
