/*
 * Converts objCRMLogin records to and from JSON text with DataContractJsonSerializer, using UTF-8
 * as the byte encoding both ways. objCRMLogin_To_JSON writes an instance into a memory stream and
 * decodes the bytes into a string, and json_To_objCRMLogin reverses this by encoding the string
 * and reading one object back. The DataMember names on objCRMLogin fix the JSON keys, so they must
 * match whatever produces or reads the text. The two methods share no state and can be called in
 * any order.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

/// <summary>
/// Summary description for CRMDataContract
/// </summary>
public static class CRMDataContract
{

    public static string objCRMLogin_To_JSON(objCRMLogin ocl)
    {
        //http://www.codeproject.com/Tips/507885/C-Convert-between-JSON-Strings-and-Instances-of-Y

        DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(objCRMLogin));
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        ser.WriteObject(ms, ocl);

        // ms.ToArray() holds exactly the written bytes, so decoding from 0 to Length yields the
        // complete JSON text.
        string jsonString = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
        return jsonString;
    }

    public static objCRMLogin json_To_objCRMLogin(string jsonData)
    {
        DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(objCRMLogin));
        // The string is turned back into UTF-8 bytes to match the encoding used when serializing;
        // malformed JSON makes ReadObject throw.
        System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        objCRMLogin data = (objCRMLogin)deserializer.ReadObject(ms);
        ms.Close();
        return data;
    }

    #region DataContracts Object Code

    /// <summary>
    /// Only members marked DataMember are serialized, each under the key given in Name; keys
    /// missing from incoming JSON leave the property at its default of 0, false or null.
    /// </summary>
    [DataContract]
    public class objCRMLogin
    {
        [DataMember(Name = "LoginTypeId")]
        public int LoginTypeId { get; set; }
        [DataMember(Name = "LoginName")]
        public string LoginName { get; set; }
        [DataMember(Name = "LoginId")]
        public Int64 LoginId { get; set; }
        [DataMember(Name = "MobileNumber")]
        public string MobileNumber { get; set; }
        [DataMember(Name = "FromCustomerId")]
        public Int64 FromCustomerId { get; set; }
        [DataMember(Name = "SystemName")]
        public string SystemName { get; set; }
        [DataMember(Name = "SystemIP")]
        public string SystemIP { get; set; }
        [DataMember(Name = "CRMCategoryID")]
        public int CRMCategoryID { get; set; }
        [DataMember(Name = "CurrentRecordPassword")]
        public string CurrentRecordPassword { get; set; }
        [DataMember(Name = "Password")]
        public string Password { get; set; }
        [DataMember(Name = "NewPassword")]
        public string NewPassword { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    #endregion
}
