using System;
using System.Net;
using System.Xml;

namespace LORRIRIA.HeatNetOnline
{
  public static class XmlHelper
  {
    /// <summary>
    /// Returns InnerText of the node, or defaultValue when the node is null.
    /// </summary>
    public static string GetValue(this XmlNode node, string defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      string result = defaultValue;

      // is there a valid node?
      if (node != null) result = node.InnerText;

      // return the result
      return result;
    }

    /// <summary>
    /// The numeric, date and address overloads read text with "~" as the fallback, which is no
    /// valid value, then fall back to defaultValue on any parse failure.
    /// </summary>
    public static int GetValue(this XmlNode node, int defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      int result = defaultValue;

      // attempt to parse the value
      if (!int.TryParse(node.GetValue("~"), out result))
      {
        // failed...use the passed in parameter
        result = defaultValue;
      }

      // return the result
      return result;
    }

    public static uint GetValue(this XmlNode node, uint defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      uint result = defaultValue;

      // attempt to parse the value
      if (!uint.TryParse(node.GetValue("~"), out result))
      {
        // failed...use the passed in parameter
        result = defaultValue;
      }

      // return the result
      return result;
    }

    public static double GetValue(this XmlNode node, double defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      double result = defaultValue;

      // attempt to parse the value
      if (!double.TryParse(node.GetValue("~"), out result))
      {
        // failed...use the passed in parameter
        result = defaultValue;
      }

      // return the result
      return result;
    }

    /// <summary>
    /// Accepts "true"/"false" and also integers, where any non-zero value counts as true.
    /// </summary>
    public static bool GetValue(this XmlNode node, bool defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      bool result = defaultValue;

      // initialize the string
      string str = node.GetValue("~");

      // attempt to parse the value
      if (!bool.TryParse(str, out result))
      {
        // failed...use the passed in parameter
        result = defaultValue;

        // handle integer representations as well
        int value;
        if (Int32.TryParse(str, out value))
        {
          result = (value != 0);
        }
      }

      // return the result
      return result;
    }

    /// <summary>
    /// The default is copied before use so callers get a new instance instead of a shared
    /// reference; defaultValue must not be null.
    /// </summary>
    public static IPAddress GetValue(this XmlNode node, IPAddress defaultValue)
    {
      if (node == null) return defaultValue;

      // allocate a new IPv4 address so we don't return the same exact reference
      defaultValue = new IPAddress(defaultValue.GetAddressBytes());

      // initialize the result
      IPAddress result = defaultValue;

      // attempt to parse the value
      if (!IPAddress.TryParse(IPv4Helper.Compress(node.GetValue("~")), out result))
      {
        // failed...use the passed in parameter
        result = defaultValue;
      }

      // return the result
      return result;
    }

    public static MACAddress GetValue(this XmlNode node, MACAddress defaultValue)
    {
      if (node == null) return defaultValue;

      // allocate a new MAC address so we don't return the same exact reference
      defaultValue = new MACAddress(defaultValue.GetAddressBytes());

      // initialize the result
      MACAddress result = defaultValue;

      // attempt to parse the value
      if (!MACAddress.TryParse(node.GetValue("~"), out result))
      {
        // failed...use the passed in parameter
        result = defaultValue;
      }

      // return the result
      return result;
    }

    public static DateTime GetValue(this XmlNode node, DateTime defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      DateTime result = defaultValue;

      // attempt to parse the value
      if (!DateTime.TryParse(node.GetValue("~"), out result))
      {
        // failed...use the passed in parameter
        result = defaultValue;
      }

      // return the result
      return result;
    }

    /// <summary>
    /// A missing attribute makes the indexer return null and InnerText throw; the empty catch keeps
    /// defaultValue.
    /// </summary>
    public static string GetAttribute(this XmlNode node, string name, string defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      string result = defaultValue;

      // attempt to retrieve the attribute value
      try
      {
        // see if we can load the value
        XmlAttribute attribute = node.Attributes[name];

        // set the result
        result = attribute.InnerText;
      }
      catch
      { }

      // return the result
      return result;
    }

    /// <summary>
    /// Missing attribute or unparsable text both yield defaultValue.
    /// </summary>
    public static int GetAttribute(this XmlNode node, string name, int defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      int result = defaultValue;

      // attempt to retrieve the attribute value
      try
      {
        // see if we can load the value
        XmlAttribute attribute = node.Attributes[name];
        string innerText = attribute.InnerText;

        // see if we can parse the inner text properly
        if (!int.TryParse(innerText, out result)) result = defaultValue;
      }
      catch
      { result = defaultValue; }

      // return the result
      return result;
    }

    public static uint GetAttribute(this XmlNode node, string name, uint defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      uint result = defaultValue;

      // attempt to retrieve the attribute value
      try
      {
        // see if we can load the value
        XmlAttribute attribute = node.Attributes[name];
        string innerText = attribute.InnerText;

        // see if we can parse the inner text properly
        if (!uint.TryParse(innerText, out result)) result = defaultValue;
      }
      catch
      { result = defaultValue; }

      // return the result
      return result;
    }

    public static bool GetAttribute(this XmlNode node, string name, bool defaultValue)
    {
      if (node == null) return defaultValue;

      // initialize the result
      bool result = defaultValue;

      // attempt to retrieve the attribute value
      try
      {
        // see if we can load the value
        XmlAttribute attribute = node.Attributes[name];
        string innerText = attribute.InnerText;

        // see if we can parse the inner text properly
        if (!bool.TryParse(innerText, out result)) result = defaultValue;
      }
      catch
      { result = defaultValue; }

      // return the result
      return result;
    }
  }
}
