/*
 * Static wrappers over System.IO for reading, writing and copying files. The readers return null
 * or string.Empty for an absent file instead of throwing. SaveBytes and SaveText first create the
 * folder named by GetDirectoryName and then replace any existing file. CopyFolder walks subfolders
 * recursively.
 */
using System.IO;

public class FileUtils
{
    public FileUtils()
    {
    }

    public static byte[] LoadByteFromFile(string fileName)
    {
        if (!File.Exists(fileName))
        {
            // Callers get null rather than an exception for a missing file.
            return null;
        }

        return File.ReadAllBytes(fileName);
    }

    /// <summary>
    /// Create or rewrite the file use the text
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="text"></param>
    public static void CreateOrWriteFile(string fileName, string text)
    {
        FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);

        StreamWriter sw = new StreamWriter(fs);//开始写入 
        fs.SetLength(0);//清空文本中的所有内容 

        // WriteLine adds a line terminator after text, unlike SaveText, which writes text as it
        // is.
        sw.WriteLine(text);

        // Closing the writer flushes it and also closes the underlying FileStream.
        sw.Close();//关闭文件 

        sw.Dispose();
    }

    public static void SaveBytes(string fileName, byte[] buffer)
    {
        // The folder is created first so that FileMode.Create does not fail on a missing
        // directory.
        if (!Directory.Exists(fileName.GetDirectoryName()))
        {
            Directory.CreateDirectory(fileName.GetDirectoryName());
        }
        if (File.Exists(fileName))
        {
            File.Delete(fileName);
        }
        using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
            {
                binaryWriter.Write(buffer);
                binaryWriter.Flush();
                binaryWriter.Close();
            }
            fileStream.Close();
        }
    }

    public static void SaveText(string fileName, string text)
    {
        if (!Directory.Exists(fileName.GetDirectoryName()))
        {
            Directory.CreateDirectory(fileName.GetDirectoryName());
        }
        if (File.Exists(fileName))
        {
            File.Delete(fileName);
        }
        using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
        {
            using (StreamWriter streamWriter = new StreamWriter(fileStream))
            {
                streamWriter.Write(text);
                streamWriter.Flush();
                streamWriter.Close();
            }
            fileStream.Close();
        }

    }

    public static string LoadFile(string fileName)
    {
        if (!File.Exists(fileName))
        {
            // A missing file and an empty file both give string.Empty.
            return string.Empty;
        }
        using (StreamReader streamReader = File.OpenText(fileName))
        {
            return streamReader.ReadToEnd();
        }
    }

    /// <summary>
    /// The to path needs a trailing separator because names are joined by plain concatenation. For
    /// example, to "out/" with file "a.txt" gives "out/a.txt", and subfolder "img" recurses into
    /// "out/img/".
    /// </summary>
    public static void CopyFolder(string from, string to)
    {
        if (!Directory.Exists(to))
        {
            Directory.CreateDirectory(to);
        }

        // 子文件夹
        foreach (string sub in Directory.GetDirectories(from))
        {
            CopyFolder(sub, to + Path.GetFileName(sub) + "/");
        }

        // 文件
        foreach (string file in Directory.GetFiles(from))
        {
            // Files already in the target are overwritten.
            File.Copy(file, to + Path.GetFileName(file), true);
        }
    }

    public static void CopyFile(string from, string to, bool overWrite)
    {
        // With overWrite false, File.Copy throws if to already exists.
        File.Copy(from, to, overWrite);
    }
}
