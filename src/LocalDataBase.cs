/*
 * Keeps one encrypted save file per subclass. Save turns the public fields into JSON with
 * JsonUtility, encrypts it with AES in ECB mode and writes it as Base64 to name.json. Load
 * reverses these steps and copies the fields onto this instance, or saves the current values when
 * no file exists.
 */
using System;
using System.IO;
using UnityEngine;
using System.Reflection;
using System.Security.Cryptography;

[Serializable]
public class LocalDataBase<T> where T : LocalDataBase<T>
{
    /// <summary>
    /// The static initializer runs Init once per closed type, before the type is first used.
    /// </summary>
    private static string savePath = LocalDataBase<T>.Init();
    public string name;

    public LocalDataBase()
    {
        // The type name becomes the file name, as in PlayerData.json, and because name is a public
        // field it is saved and reloaded too.
        this.name = typeof(T).Name;
    }

    static string Init()
    { 
        // Phones use persistentDataPath/GameRes; elsewhere "/Assets" in dataPath becomes
        // "/SaveRes", so "Proj/Assets" maps to "Proj/SaveRes".
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            savePath = Path.Combine(Application.persistentDataPath, "GameRes");
        }
        else
        {
            savePath = Application.dataPath.Replace("/Assets", "/SaveRes");
        }
        if (Directory.Exists(savePath) == false)
        {
            Directory.CreateDirectory(savePath);
        }
        return savePath;
    }

    public virtual void Save()
    {
        string savePath = Path.Combine(LocalDataBase<T>.savePath, this.name + ".json");
        FileInfo dataFile = new FileInfo(savePath);
        if (dataFile.Exists)
        {
            // The old file is removed before the try block, so a failure during encryption or
            // writing leaves no save file.
            dataFile.Delete();
        }
        try
        {
            RijndaelManaged AESAlg = new RijndaelManaged();
            AESAlg.Key = System.Text.Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");//AES密钥
            AESAlg.Mode = CipherMode.ECB; //1.1修改制定模式
            AESAlg.Padding = PaddingMode.PKCS7; //1.1修改为指定填补模式
                                                //对数据库数据进行256 AES加密  
            ICryptoTransform transform = AESAlg.CreateEncryptor();
            byte[] inputBuffer = System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(this));
            byte[] outputBuffer = transform.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
            // The file holds Base64 text of the ciphertext, not readable JSON.
            byte[] outputdbBuff = System.Text.Encoding.UTF8.GetBytes(Convert.ToBase64String(outputBuffer, 0, outputBuffer.Length));
            Stream stream = dataFile.Create();
            stream.Write(outputdbBuff, 0, outputdbBuff.Length);
            stream.Close();
            stream.Dispose();
        }
        catch (Exception e)
        {
            // Errors are only logged, and Save returns normally.
            Debug.Log(e.Message);
        }
    }

    public virtual void Load()
    {
        string savePath = Path.Combine(LocalDataBase<T>.savePath, this.name + ".json");
        FileInfo dataFile = new FileInfo(savePath);
        if (dataFile.Exists)
        {
            // Load has no try block, so bad Base64 or a failed decrypt throws to the caller.
            Stream stream = dataFile.Open(FileMode.Open);
            stream.Position = 0;
            StreamReader streamReader = new StreamReader(stream);
            string content = streamReader.ReadToEnd();
            stream.Close();

            RijndaelManaged AESAlg = new RijndaelManaged();
            AESAlg.Key = System.Text.Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");//AES密钥
            AESAlg.Mode = CipherMode.ECB;//1.1修改制定模式
            AESAlg.Padding = PaddingMode.PKCS7;//1.1修改为指定填补模式
                                               //对数据库内容进行256 AES解密
            ICryptoTransform transform = AESAlg.CreateDecryptor();
            byte[] inputBuffer = Convert.FromBase64String(content);
            byte[] outputBuffer = transform.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
            content = System.Text.Encoding.UTF8.GetString(outputBuffer);
            stream.Dispose();
            // An empty decrypted payload is treated as an empty JSON object.
            if (string.IsNullOrEmpty(content.Trim()))
            {
                content = "{}";
            }
            T data = JsonUtility.FromJson<T>(content);

            Type type = typeof(T);
            FieldInfo[] fieldInfo = type.GetFields();
            for (int i = 0; i < fieldInfo.Length; i++)
            {
                // Copying public fields into this object, rather than replacing it, keeps existing
                // references such as a singleton pointing at the loaded values.
                fieldInfo[i].SetValue(this, fieldInfo[i].GetValue(data));
            }
        }
        else
        {
            // With no file yet, the current in-memory values become the first save.
            this.Save();
        }
    }
}
