/*
 * Saves an object as an XML file and reads it back with XmlSerializer. A save serializes into a
 * UTF-8 string held in _Data, then CreateXML writes that string to fileLocation/fileName,
 * replacing any old file; a load first has LoadXML fill _Data from the file and then deserializes
 * it. By default the file is default.xml under Application.persistentDataPath. The generic
 * overloads use T as the root type and T's public property types as extra known types, while the
 * others take both from the caller.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System;

/*
    使用泛型，class SerializedFile<T>，<T>的作用是告诉类型程序
	这个SerializedFile< >的尖括号中写的字符将始终代表同一数据类型
    这样就可以在不修改SerializedFile类源程序的情况下也可以处理不同类型的对象。
 */
public class SerializedFile<T>
{
    /// <summary>
    /// 文件路径。
    /// </summary>
    string fileLocation = Application.persistentDataPath;
    /// <summary>
    /// 文件名。
    /// </summary>
    string fileName = "default.xml";

    /// <summary>
    /// 存储XML数据字符串。
    /// </summary>
    string _Data = string.Empty;

    /// <summary>
    /// 初始化XML文件操作对象。
    /// </summary>
    /// <param name="fileLocation">要提取保存的XML文件存放的路径。</param>
    /// <param name="fileName">要提取保存的XML文件名。</param>
    public SerializedFile(string fileLocation, string fileName)
    {
        // Neither argument may be null, since Equals is called on it; an empty string keeps the
        // default.
        if (!fileLocation.Equals(string.Empty))
            this.fileLocation = fileLocation;
        if (!fileName.Equals(string.Empty))
            this.fileName = fileName;
    }

    public SerializedFile(string fileName)
    {
        if (!fileName.Equals(string.Empty))
            this.fileName = fileName;
    }
    /// <summary>
    /// 供对象将自己保存到XML文件。
    /// </summary>
    /// <param name="targetObject">所要保存的对象。</param>
    public void SaveObject(object targetObject)
    {
        if (!Directory.Exists(fileLocation))
            Directory.CreateDirectory(fileLocation);

		ArrayList arrayOfTypes = new ArrayList();
		Type[] extraTypes = null;
		
		// The property types go to XmlSerializer as extra types, so values of those types can be
		// written where a member's declared type is more general.
		if(typeof(T).GetProperties().Length != 0){
			foreach(PropertyInfo info in typeof(T).GetProperties()){
				arrayOfTypes.Add(info.PropertyType);
			}
			// The list holds Type items, copied into a Type[]; it stays null when T has no
			// properties.
			extraTypes = arrayOfTypes.ToArray (typeof(Type)) as Type[];
		}
		
        // typeof(T) is the root type, so targetObject must be a T or derived from it.
        _Data = SerializeObject(targetObject, typeof(T),extraTypes);
        CreateXML();

    }

    /// <summary>
    /// 供对象从XML文件读取自己的数据。
    /// </summary>
    /// <returns>从文件读取的对象，文件不存在或为空时为null。</returns>
    public object LoadObject()
    {
        LoadXML();

        ArrayList arrayOfTypes = new ArrayList();
		Type[] extraTypes = null;
		
		if(typeof(T).GetProperties().Length != 0){
			foreach(PropertyInfo info in typeof(T).GetProperties()){
				arrayOfTypes.Add(info.PropertyType);
			}
			extraTypes = arrayOfTypes.ToArray (typeof(Type)) as Type[];
		}
		
        // A missing file leaves _Data empty, so the call returns null instead of failing.
        if (_Data != string.Empty)
            return DeserializeObject(_Data,typeof(T),extraTypes);
        else
            return null;
    }

	public void SaveObject(object targetObject, Type targetType, Type[] insideTypes)
    {
		// A null object is only logged; nothing is written and any existing file is kept.
		if(targetObject == null)
		{
			Debug.LogError("No object can be save to xml!");
			return;
		}
        if (!Directory.Exists(fileLocation))
            Directory.CreateDirectory(fileLocation);
		
        _Data = SerializeObject(targetObject, targetType, insideTypes);
        
        CreateXML();
    }
	
	public object LoadObject(Type targetType, Type[] insideTypes)
    {
        LoadXML();

        if (_Data != string.Empty)
            return DeserializeObject(_Data,targetType,insideTypes);
        else
            return null;
    }
		
    #region 私有方法。
    #region 将对象转换为XML串。
    /// <summary> 
    /// 将对象转换为XML格式的字符串。
    /// </summary> 
    /// <param name="pObject">要转换的对象。</param> 
    private string SerializeObject(object pObject, Type objectType, Type[] insideTypes)
    {
        MemoryStream memoryStream = new MemoryStream();
		// The writer puts UTF-8 bytes into the memory stream, and these are decoded back into the
		// string stored in _Data.
		XmlSerializer xs = new XmlSerializer(objectType,insideTypes);
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
        xs.Serialize(xmlTextWriter, pObject);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        return UTF8ByteArrayToString(memoryStream.ToArray());
    }
    #endregion

    #region 将XML文件数据转换为对象。
    private object DeserializeObject(string pXmlizedString, Type objectType, Type[] insideTypes)
    {
        XmlSerializer xs = new XmlSerializer(objectType, insideTypes);
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        XmlTextReader xmlTextReader = new XmlTextReader(memoryStream);
        // With no resolver, external DTDs and entities referenced in the file are not fetched.
        xmlTextReader.XmlResolver = null;
        return xs.Deserialize(xmlTextReader);
    }
    #endregion

    #region 将UTF8字节数组转换为字符串。
    string UTF8ByteArrayToString(byte[] characters)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetString(characters);
    }
    #endregion

    #region 将XML格式的字符串转换成UTF8字节数组。
    byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetBytes(pXmlString);
    }
    #endregion

    #region 创建XML文件。
    private void CreateXML()
    {
        StreamWriter writer;
        // The path is joined with the platform's separator, and LoadXML builds it the same way,
        // so a save and a load with the same arguments reach the same file.
        FileInfo t = new FileInfo(Path.Combine(fileLocation, fileName));
        // An existing file is deleted first, so the new text fully replaces it.
        if (!t.Exists)
        {
            writer = t.CreateText();
        }
        else
        {
            t.Delete();
            writer = t.CreateText();
        }
        writer.Write(_Data);
        writer.Close();
        Debug.Log("File " + fileName + " is written.");
    }
    #endregion

    #region 加载XML文件。
    private void LoadXML()
    {
        // A missing file is logged as an error and clears _Data, which the load methods turn into
        // a null result.
        if (File.Exists(Path.Combine(fileLocation, fileName)))
        {
            StreamReader reader = File.OpenText(Path.Combine(fileLocation, fileName));
            string xmlString = reader.ReadToEnd();
            reader.Close();
            _Data = xmlString;
            Debug.Log("File " + fileName + " is readed.");
        }
        else
        {
            _Data = string.Empty;
            Debug.LogError("File " + fileName + " is not found.");
        }
    }
    #endregion
    #endregion
}
