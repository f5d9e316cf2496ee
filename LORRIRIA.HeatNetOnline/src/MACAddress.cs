using System;
using System.Text;

namespace LORRIRIA.HeatNetOnline {
  /// <summary> Provides methods to manipulate MAC Addresses. </summary>
  public sealed class MACAddress {
    #region Fields
    /// <summary> A constant value representing the the number of bytes in a MAC Address. </summary>
    public const int Length = 6;
    private byte[] m_bytes = new byte[Length];
    #endregion
    #region Public Methods
    /// <summary> Initializes a new instance of the <see cref="MACAddress"/> class. </summary>
    public MACAddress() {
      Array.Clear(m_bytes, 0, m_bytes.Length);
    }

    /// <summary> Initializes a new instance of the <see cref="MACAddress"/> class. </summary>
    /// <param name="bytes">The bytes to be used.</param>
    public MACAddress(byte[] bytes) {
      if (bytes == null) throw new ArgumentNullException();
      if (bytes.Length != Length) throw new ArgumentException();
      // The bytes are copied, so later changes to the caller's array do not affect this address.
      Array.Copy(bytes, m_bytes, m_bytes.Length);
    }

    /// <summary> Initializes a new instance of the <see cref="MACAddress"/> class. </summary>
    /// <param name="macAddress">The MAC address to be copied.</param>
    public MACAddress(MACAddress macAddress) {
      // The cast to object keeps this null test from calling the overloaded == operator.
      if ((object)macAddress == null) throw new ArgumentNullException();
      Array.Copy(macAddress.m_bytes, m_bytes, m_bytes.Length);
    }

    /// <summary> Gets a <see cref="MACAddress"/> that represents no MAC address. </summary>
    public static MACAddress None
    {
      get { return new MACAddress(); }
    }

    /// <summary> Converts a formated MAC Address string into a MACAddress. </summary>
    /// <param name="s">The input string containing a MAC Address to convert.</param>
    /// <returns>The MAC Address equivalent to the <see cref="string"/> contained in s..</returns>
    public static MACAddress Parse(String s) {
      if (s == null) throw new ArgumentNullException();
      MACAddress result;
      if (!TryParse(s, out result)) throw new FormatException();
      return result;
    }

    /// <summary> Determines whether the specified string is a valid MAC Address. </summary>
    /// <param name="s">The string.</param>
    /// <param name="result">If <paramref name="s"/> is a valid MAC Address then it is assigned the
    /// <see cref="MACAddress"/> equivalent.</param>
    /// <returns> bool indicating whether the string is a valid MAC Address or not.</returns>
    public static bool TryParse(String s, out MACAddress result) {
      result = null;
      // Null throws rather than returning false.
      if (s == null) throw new ArgumentNullException();
      try {
        // The address is built in a local, so result stays null unless all six parts parse.
        MACAddress macAddress = new MACAddress();
        string[] values = s.Split(':');
        // There must be exactly five colons. A leading or trailing colon gives seven parts.
        if (values.Length != Length) return false;
        for (int i = 0; i < Length; i++) {
          string value = values[i];
          // This rejects parts longer than two characters, such as "0x1F" or "001". A one-digit
          // part like "A" still parses, as 0x0A.
          if (value.Length > 2) return false;
          // An empty part or a non-hex digit throws here and is caught below as false.
          macAddress.m_bytes[i] = Convert.ToByte(value, 16);
        }
        result = macAddress;
        return true;
      }
      catch {
        // If parsing fails just return false.
        return false;
      }
    }

    /// <summary> Equality Operator </summary>
    /// <param name="mac1">The first MAC Address.</param>
    /// <param name="mac2">The second MAC Address.</param>
    /// <returns> True if both objects are equal, False otherwise. </returns>
    public static bool operator ==(MACAddress mac1, MACAddress mac2) {
      // This also returns true when both sides are null.
      if (Object.ReferenceEquals(mac1, mac2)) return true;
      // These casts to object keep the null tests from calling this operator again.
      if ((object)mac1 == null) return false;
      if ((object)mac2 == null) return false;
      return mac1.Equals(mac2);
    }

    /// <summary> Inequality Operator </summary>
    /// <param name="mac1">The first MAC Address.</param>
    /// <param name="mac2">The second MAC Address.</param>
    /// <returns> True if both objects are not equal, False otherwise. </returns>
    public static bool operator !=(MACAddress mac1, MACAddress mac2) {
      return !(mac1 == mac2);
    }

    /// <summary> Tests this object for equality.  </summary>
    /// <param name="obj">The other object to test for equality.</param>
    /// <returns> True if both objects are equal, False otherwise. </returns>
    public override bool Equals(object obj) {
      if (obj == null) return false;
      MACAddress other = obj as MACAddress;
      if ((object)other == null) return false;
      for (int i = 0; i < m_bytes.Length; i++) {
        if (m_bytes[i] != other.m_bytes[i]) return false;
      }
      return true;
    }

    /// <summary> Serves as a hash function. </summary>
    /// <returns> Hash code. </returns>
    public override int GetHashCode() {
      int sum = 0;
      // The hash is the plain sum of the six bytes, so it ranges from 0 to 1530. Addresses holding
      // the same bytes in a different order share a hash: 00:00:00:00:00:01 and 00:00:00:00:01:00
      // both give 1.
      for (int i = 0; i < m_bytes.Length; i++) sum += m_bytes[i];
      return sum;
    }

    /// <summary> Gets the bytes representation of the MAC Address. </summary>
    /// <returns> A new instance of the MAC Address byte array.</returns>
    public byte[] GetAddressBytes() {
      // This returns a copy, so callers cannot change the stored bytes.
      return (byte[])m_bytes.Clone();
    }

    /// <summary> Returns a <see cref="String"/> that represents the current MACAddress. </summary>
    /// <returns> A <see cref="String"/> that represents the current MACAddress.</returns>
    public override string ToString() {
      return ToString("C");
    }

    /// <summary> Returns a <see cref="String"/> that represents the current MACAddress. </summary>
    /// <param name="format"> "D" = dash, ":" = colon, "N" = none , "OUI" = organizationally unique identifier,
    /// and "DID" = device identifier.</param>
    /// <returns> A <see cref="String"/> that represents the current MACAddress.</returns>
    public string ToString(string format) 
    {
      if (format == null) format = string.Empty;
      switch (format) {
        case "N":   return Format("", 0, Length);
        case "D":   return Format("-", 0, Length);
        // This gives the first three bytes with no separator, as in "001A2B".
        case "OUI": return Format(null, 0, 3);
        case "DID": return Format(null, 3, 3);
      }
      // Any other format, including "C", ":" and null, gives colons, as in "00:1A:2B:3C:4D:5E".
      return Format(":", 0, Length);
    }
    #endregion

    #region Private Methods
    /// <summary> Formats the MAC Address.</summary>
    /// <param name="seperator">The seperator to use between bytes.</param>
    /// <param name="start">The starting byte.</param>
    /// <param name="length">The number of bytes to format.</param>
    /// <returns> A <see cref="System.String"/> representation of the MAC Address.</returns>
    private string Format(string seperator = null, int start = 0, int length = Length) {
      if (seperator == null) seperator = string.Empty;
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < length; i++) {
        // The separator goes only between bytes, never before the first one.
        if (sb.Length > 0) sb.Append(seperator);
        // "X2" writes two uppercase hex digits per byte, so 10 becomes "0A".
        sb.Append(m_bytes[start + i].ToString("X2"));
      }
      return sb.ToString();
    }
    #endregion
  }
}
