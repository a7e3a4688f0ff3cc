/*
 * Converts XML files between a plain form and a form whose root element holds only its former
 * inner XML, encrypted and Base64-encoded. EncryptXML rewrites a file on disk into the encrypted
 * form. DecryptXML reads either form and returns the root's plain outer XML as a string without
 * touching the file. Both go through Encrypt and Decrypt, which share the same fixed key, ECB mode
 * and PKCS7 padding, so text from one decrypts with the other only while those settings match.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;


using System.Xml;

public class CryptoManager
{
    public static string DecryptXML(string aFileName)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        try
        {
            doc.Load(aFileName);
        }
        catch (Exception ex)
        {
            // Load failures are logged and give an empty string rather than an exception.
            GeneralManager.Instance.LogToFileOrConsole("DECRYPTING ERROR. " + ex.Message, true, false);
            return string.Empty;
        }

        XmlElement docElmt = doc.DocumentElement;

        // if there is only 1 child and we have a content
        if (docElmt.ChildNodes.Count == 1 && docElmt.InnerText.Length > 0)
        {
            string strXml = Decrypt(docElmt.InnerText);
            docElmt.InnerXml = strXml;
        }
        return docElmt.OuterXml;
    }

    public static void EncryptXML(string aFileName)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        // Unlike DecryptXML, load errors here go to the caller.
        doc.Load(aFileName);

        XmlElement docElmt = doc.DocumentElement;
        string docElmtXml = docElmt.InnerXml;
        
        string endDocElmtXml = CryptoManager.Encrypt(docElmtXml);

        // remove children and set content
        docElmt.RemoveAll();
        docElmt.InnerText = endDocElmtXml;
        // Saves over the source file, so the plain contents are replaced in place.
        doc.Save(aFileName);
    }

    public static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_SECRET_KEY!");
        try
        {
            byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Encoding.UTF8.GetString(resultArray);
        }
        catch (Exception ex)
        {
            GeneralManager.Instance.LogToFileOrConsole("[ CRYPTO MANAGER ] Decrypt EXCEPTION!!! - " + ex.ToString(), true, false);
        }
        // On any failure, such as text that isn't valid Base64, the error is logged and the input
        // comes back unchanged.
        return toDecrypt;
    }

    public static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_SECRET_KEY!");

        byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        // Base64 keeps the ciphertext to characters that can sit in XML text.
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }
}
