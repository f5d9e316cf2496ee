using System;
using System.Text;
using System.IO;
using System.Net;
using System.Xml;
using System.Security.Cryptography;

namespace LORRIRIA.HeatNetOnline
{
  public static class DeviceWebServerHelper
  {
    public const int AesBlockSizeBits = 128;
    public const int AesBlockSizeBytes = (AesBlockSizeBits / 8);
    public const int AesKeySizeBits = 128;
    public const int AesKeySizeBytes = (AesKeySizeBits / 8);
    public const int AesIVSizeBits = 128;
    public const int AesIVSizeBytes = (AesIVSizeBits / 8);

    static DeviceWebServerHelper()
    {
    }

    /// <summary>
    /// Works on exactly one 16-byte block with a 16-byte key and IV; any other length throws
    /// ArgumentException.
    /// </summary>
    public static byte[] Aes128DecryptBlock(byte[] encrypted, byte[] key, byte[] iv)
    {
      if (encrypted == null) throw new ArgumentNullException();
      if (encrypted.Length != AesBlockSizeBytes) throw new ArgumentException();
      if (key == null) throw new ArgumentNullException();
      if (key.Length != AesKeySizeBytes) throw new ArgumentException();
      if (iv == null) throw new ArgumentNullException();
      if (iv.Length != AesIVSizeBytes) throw new ArgumentException();

      using (Aes aes = new AesManaged())
      {
        // No padding, so 16 bytes in give 16 bytes out; with padding the decryptor would try to
        // strip bytes and the encryptor would add a block.
        aes.Padding = PaddingMode.None;
        aes.KeySize = AesKeySizeBits;

        // The key is set after KeySize because changing KeySize generates a new random key.
        aes.Key = key;
        aes.IV = iv;

        using (MemoryStream msDecrypted = new MemoryStream())
        {
          using (CryptoStream csDecrypted = new CryptoStream(msDecrypted, aes.CreateDecryptor(), CryptoStreamMode.Write))
          {
            // Disposing the CryptoStream flushes the final block, so the memory stream is read
            // only after the inner using closes.
            csDecrypted.Write(encrypted, 0, encrypted.Length);
          }
          return msDecrypted.ToArray();
        }
      }
    }

    public static byte[] Aes128EncryptBlock(byte[] decrypted, byte[] key, byte[] iv)
    {
      if (decrypted == null) throw new ArgumentNullException();
      if (decrypted.Length != AesBlockSizeBytes) throw new ArgumentException();
      if (key == null) throw new ArgumentNullException();
      if (key.Length != AesKeySizeBytes) throw new ArgumentException();
      if (iv == null) throw new ArgumentNullException();
      if (iv.Length != AesIVSizeBytes) throw new ArgumentException();

      using (Aes aes = new AesManaged())
      {
        aes.Padding = PaddingMode.None;
        aes.KeySize = AesKeySizeBits;

        aes.Key = key;
        aes.IV = iv;

        using (MemoryStream msEncrypted = new MemoryStream())
        {
          using (CryptoStream csEncrypted = new CryptoStream(msEncrypted, aes.CreateEncryptor(), CryptoStreamMode.Write))
          {
            csEncrypted.Write(decrypted, 0, decrypted.Length);
          }
          return msEncrypted.ToArray();
        }
      }
    }

    /// <summary>
    /// Reformats XML text with indentation; malformed input throws XmlException.
    /// </summary>
    public static string FormatXml(string text)
    {
      StringReader stringReader = new StringReader(text);
      XmlTextReader xmlReader = new XmlTextReader(stringReader);
      // A null resolver stops the reader from fetching external DTDs or entities.
      xmlReader.XmlResolver = null;

      // PreserveWhitespace for XML Document to false 
      // and WhitespaceHandling for XML Reader to None are important 
      // for discarding the original whitespace  
      xmlReader.WhitespaceHandling = WhitespaceHandling.None;

      XmlDocument doc = new XmlDocument();
      doc.PreserveWhitespace = false;
      doc.Load(xmlReader);

      // Now create the output StringBuilder to store the result 
      StringBuilder stringBuilder = new StringBuilder();

      // Create StringWriter with the real stringBuilder 
      StringWriter stringWriter = new StringWriter(stringBuilder);

      // Create XmlTextWriter with the real stringWriter 
      XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

      // Set to Indent so the output is correct 
      xmlWriter.Formatting = Formatting.Indented;

      doc.WriteTo(xmlWriter);

      return stringBuilder.ToString();
    }

    /// <summary>
    /// Turns every validation message into an exception, so a warning fails the read as much as an
    /// error does.
    /// </summary>
    static void XmlValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
    {
      switch (e.Severity)
      {
        case System.Xml.Schema.XmlSeverityType.Error:
          throw new Exception(string.Format("Xml Error: {0}", e.Message));
        case System.Xml.Schema.XmlSeverityType.Warning:
          throw new Exception(string.Format("Xml Warning: {0}", e.Message));
      }
    }

    /// <summary>
    /// Never throws for network or XML errors; returns false and puts the message in error, and xml
    /// stays empty.
    /// </summary>
    public static bool ReadXml(IPEndPoint ipEndPoint, string page, string requestMessage, NetworkCredential credential, string schemaName, out string xml, out string error)
    {
      bool success = false;
      xml = string.Empty;
      error = string.Empty;

      try
      {
        string uri = string.Format("http://{0}:{1}/{2}", ipEndPoint.Address, ipEndPoint.Port, page);
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);

        // The following *seems* like a really odd parameter to specify, but without it we
        // see huge delays of around 300 ms for the second part of every transaction.
        request.ServicePoint.MaxIdleTime = 1000; // 1 second

        // The following is recommended to be a good network citizen. The web server will
        // close connections when requested, or after its closing interval is exceeded.
        request.KeepAlive = false;

        // The timeout property covers the entire exchange including response. Five seconds
        // should be plenty long for this device.
        request.Timeout = 5000;

        if (credential != null)
        {
          CredentialCache cache = new CredentialCache();
          // Credentials are offered only for Digest authentication at this exact URI.
          cache.Add(new Uri(uri), "Digest", credential);
          request.Credentials = cache;
        }

        if (string.IsNullOrEmpty(requestMessage))
        {
          // Send the GET request
          request.Method = "GET";
          request.ContentType = "text/html";
          request.ContentLength = 0;
        }
        else
        {
          // Send the request
          ASCIIEncoding encoding = new ASCIIEncoding();
          // ASCII encoding turns characters above 127 into '?', so the body should already be
          // URL-encoded, e.g. with UrlEncode.
          byte[] bytes = encoding.GetBytes(requestMessage);

          request.Method = "POST";
          request.ContentType = "application/x-www-form-urlencoded";
          request.ContentLength = bytes.Length;

          Stream outStream = request.GetRequestStream();
          outStream.Write(bytes, 0, bytes.Length);
          outStream.Close();
        }

        WebResponse response = request.GetResponse();
        if (response != null)
        {
          // Read stream and convert to XML
          Stream responseDataStream = response.GetResponseStream();
          StreamReader responseReader = new StreamReader(responseDataStream);
          string strResponse;
          try
          {
            strResponse = responseReader.ReadToEnd();
          }
          finally
          {
            response.Close();
          }

          // A schema path that is set but not found on disk skips validation without an error.
          if (!string.IsNullOrEmpty(schemaName))
          {
            if (File.Exists(schemaName))
            {
              // Turn on XML validation
              XmlReaderSettings settings = new XmlReaderSettings();
              System.Xml.Schema.XmlSchema schema = settings.Schemas.Add(null, schemaName);
              settings.ValidationType = ValidationType.Schema;

              StringReader stringReader = new StringReader(strResponse);
              XmlReader validatingReader = XmlReader.Create(stringReader, settings);
              XmlDocument pageXmlDocument = new XmlDocument();
              pageXmlDocument.Load(validatingReader);

              // A root element in another namespace would not be checked against the schema, so
              // the mismatch is rejected explicitly; a schema without a target namespace matches
              // elements in no namespace.
              if (pageXmlDocument.DocumentElement.NamespaceURI != (schema.TargetNamespace ?? string.Empty))
              {
                throw new Exception("Response Error: Namespace does not match Schema");
              }

              pageXmlDocument.Validate(new System.Xml.Schema.ValidationEventHandler(XmlValidationEventHandler));
            }
          }

          // What is returned is the indented copy, not the raw response text.
          xml = FormatXml(strResponse);

          success = true;
        }

      }
      catch (Exception exception)
      {
        // Exception Caught; an error response is closed so its connection is released
        WebException webException = exception as WebException;
        if (webException != null && webException.Response != null) webException.Response.Close();
        error = string.Format("Exception: {0}", exception.Message);
      }

      return success;
    }


    public static bool ReadXml(IPEndPoint ipEndPoint, string page, string requestMessage, NetworkCredential credential, out string xml, out string error)
    {
      return ReadXml(ipEndPoint, page, requestMessage, credential, null, out xml, out error);
    }

    public static bool ReadXml(IPAddress ipAddress, string page, string requestMessage, NetworkCredential credential, out string xml, out string error)
    {
      IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, DeviceWebServer.DefaultXmlPort);
      return ReadXml(ipEndPoint, page, requestMessage, credential, null, out xml, out error);
    }

    public static string UrlEncode(string str)
    {
      // Form encoding uses '+' for spaces, so "a b&c" becomes "a+b%26c".
      return Uri.EscapeDataString(str).Replace("%20", "+");
    }
  }
}
