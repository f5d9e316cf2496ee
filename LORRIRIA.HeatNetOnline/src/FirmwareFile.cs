/*
 * Packs a firmware image into an AES-encrypted container tied to a device guid and reads it back.
 * Create hashes the source with SHA-256 and writes a header and then the raw bytes through a
 * CryptoStream. Open decrypts the header, rereads the payload to check its hash, and then reopens
 * the file so that m_reader is left at the first payload byte. Read then streams the payload up to
 * the stored length. Both sides use the same field order: guid, version, description, file name,
 * six-part time, Int64 length, 32 hash bytes and the payload.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace LORRIRIA.HeatNetOnline
{
    public class FirmwareFile : IDisposable
    {
        public const string FileTitle = "HeatNet Online Firmware File";
        /// <summary>
        /// Byte size of a SHA-256 digest, which is the size of the hash field in the header.
        /// </summary>
        private static int HashLength = 32;

        // Static Read-Only Fields
        public static readonly Version FileVersion = new Version(1, 0);

        // Fields
        private readonly Guid m_deviceGuid;
        private string m_filePath;
        private Version m_version;
        private string m_description;
        private string m_fileName;
        private DateTime m_fileUtcTime;
        private long m_fileLength;
        private byte[] m_fileHash;
        private BinaryReader m_reader;
        private bool m_disposed = false;
        /// <summary>
        /// Counts the payload bytes returned by Read since the last successful Open. It is compared
        /// against m_fileLength so that reads stop at the payload's end.
        /// </summary>
        private long m_filePosition = 0;


        // Constructors
        public FirmwareFile(Guid deviceGuid)
        {
            m_deviceGuid = deviceGuid;
        }

        /// <summary>
        /// Opens at once, so a missing file, a wrong guid or a hash mismatch throws from the
        /// constructor.
        /// </summary>
        public FirmwareFile(Guid deviceGuid, string filePath)
        {
            m_deviceGuid = deviceGuid;
            Open(filePath);
        }

        /// <summary>
        /// On the finalizer path the reader is not touched, because it may already have been
        /// finalized itself.
        /// </summary>
        ~FirmwareFile()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                // Only an explicit Dispose releases the reader. The m_disposed flag makes repeated
                // calls do nothing.
                if (disposing)
                    if (m_reader != null) m_reader.Dispose();

                m_disposed = true;
            }
        }


        // Dispose Pattern
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Static Methods
        private static bool ArraysAreEqual<T>(T[] a1, T[] a2)
            where T : struct
        {
            // Two null arrays count as equal; one null array never equals a non-null one. Elements
            // are compared in order, and the method stops at the first difference.
            if (a1 == null && a2 == null)
                return true;

            if (a1 == null || a2 == null)
                return false;

            if (a1.Length != a2.Length)
                return false;

            for (int x = 0; x < a1.Length; x++)
            {
                if (!a1[x].Equals(a2[x]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Formats each byte as two upper-case hex digits joined by commas, so {0x0A, 0xFF} becomes
        /// "0A,FF".
        /// </summary>
        private static string FileHashToString(byte[] bytes)
        {
            StringBuilder builder = new StringBuilder();

            for (int x = 0; x < bytes.Length; x++)
            {
                if (x > 0) builder.Append(",");
                builder.AppendFormat("{0:X2}", bytes[x]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Hashes exactly length bytes from the stream's current position, in chunks of
        /// InputBlockSize. The last chunk, when what remains fits the buffer, goes through
        /// TransformFinalBlock so that Hash is set. Open relies on this to hash only the payload
        /// and not the trailing cipher padding.
        /// </summary>
        private static byte[] GetFileHash(Stream stream, long length)
        {
            using (SHA256 sha256Calculator = SHA256.Create())
            {
                byte[] fileBlock = new byte[sha256Calculator.InputBlockSize];
                byte[] hashBlock = new byte[sha256Calculator.InputBlockSize];

                // A zero length never enters the loop, so an empty final block is needed before
                // Hash can be read.
                if (length == 0)
                    sha256Calculator.TransformFinalBlock(fileBlock, 0, 0);

                while (length > 0)
                {
                    int readLength = length > fileBlock.Length ? fileBlock.Length : (int)length;
                    stream.Read(fileBlock, 0, readLength);

                    if (length <= fileBlock.Length)
                        sha256Calculator.TransformFinalBlock(fileBlock, 0, readLength);
                    else
                        sha256Calculator.TransformBlock(fileBlock, 0, readLength, hashBlock, 0);

                    length -= readLength;
                }

                return sha256Calculator.Hash;
            }
        }

        /// <summary>
        /// Reads six Int32 values in the order WriteDateTime writes them and builds a UTC DateTime.
        /// Milliseconds are never stored, so they come back as zero.
        /// </summary>
        private static DateTime ReadDateTime(BinaryReader reader)
        {
            int value1 = reader.ReadInt32();
            int value2 = reader.ReadInt32();
            int value3 = reader.ReadInt32();
            int value4 = reader.ReadInt32();
            int value5 = reader.ReadInt32();
            int value6 = reader.ReadInt32();
            return new DateTime(value1, value2, value3, value4, value5, value6, DateTimeKind.Utc);
        }

        private static Guid ReadGuid(BinaryReader reader)
        {
            // Gets a buffer of guid size (16 bytes) for the raw guid bytes.
            byte[] value = Guid.Empty.ToByteArray();
            reader.Read(value, 0, value.Length);
            return new Guid(value);
        }

        /// <summary>
        /// Reads an Int32 length prefix and then that many bytes as ASCII. A zero or negative
        /// length gives an empty string and consumes no further bytes.
        /// </summary>
        private static string ReadString(BinaryReader reader)
        {
            int length = reader.ReadInt32();

            if (length <= 0)
                return string.Empty;

            byte[] bytes = reader.ReadBytes(length);
            return Encoding.ASCII.GetString(bytes);
        }

        private static Version ReadVersion(BinaryReader reader)
        {
            int value1 = reader.ReadInt32();
            int value2 = reader.ReadInt32();
            return new Version(value1, value2);
        }

        /// <summary>
        /// Writes the fields from year down to second; anything below a second is dropped.
        /// </summary>
        private static void WriteDateTime(BinaryWriter writer, DateTime utc)
        {
            writer.Write(utc.Year);
            writer.Write(utc.Month);
            writer.Write(utc.Day);
            writer.Write(utc.Hour);
            writer.Write(utc.Minute);
            writer.Write(utc.Second);
        }

        private static void WriteGuid(BinaryWriter writer, Guid value)
        {
            byte[] temp = value.ToByteArray();
            writer.Write(temp, 0, temp.Length);
        }

        /// <summary>
        /// The ASCII encoding turns any non-ASCII character into '?', so descriptions and file
        /// names survive a round trip only if they are plain ASCII.
        /// </summary>
        private static void WriteString(BinaryWriter writer, string value)
        {
            byte[] temp = Encoding.ASCII.GetBytes(value);
            writer.Write(temp.Length);
            writer.Write(temp, 0, temp.Length);
        }

        private static void WriteVersion(BinaryWriter writer, Version value)
        {
            writer.Write(value.Major);
            writer.Write(value.Minor);
        }


        // Methods
        public void Close()
        {
            // Needs a successful Open first, since m_reader is null until then.
            m_reader.Close();
        }

        /// <summary>
        /// Writes the encrypted container next to the source file and throws on null arguments or a
        /// missing source. The output name gets the device's extension if it lacks it; "pump"
        /// becomes "pump.hnfa" for a guid that maps to hnfa.
        /// </summary>
        public static void Create(Guid deviceGuid, string firmwareFilePath, string outputFileName, string description)
        {
            if (description == null)
                throw new ArgumentNullException();

            if (firmwareFilePath == null)
                throw new ArgumentNullException();

            if (!File.Exists(firmwareFilePath))
                throw new FileNotFoundException();

            if (outputFileName == null)
                throw new ArgumentNullException();

            string folder = Path.GetDirectoryName(firmwareFilePath);
            string fileName = Path.GetFileName(firmwareFilePath);
            DateTime fileTime = File.GetCreationTime(firmwareFilePath).ToUniversalTime();
            string outputPath = Path.Combine(folder, outputFileName);
            string extension = string.Format(".{0}", FileExtension(deviceGuid));

            if (!outputPath.EndsWith(extension))
                outputPath += extension;

            // Comparing paths case-insensitively stops the container from overwriting the firmware
            // it is reading.
            if (string.Compare(firmwareFilePath, outputPath, true) == 0)
                throw new System.ArgumentException();

            // Key and IV both come from the 16 guid bytes, matching KeySize 128. Open must build
            // the same cipher to decrypt. Zero padding fills the last cipher block, which is why
            // the header carries the true payload length.
            using (Aes aesCipher = new AesManaged())
            {
                aesCipher.Padding = PaddingMode.Zeros;
                aesCipher.KeySize = 128;
                aesCipher.Key = deviceGuid.ToByteArray();
                aesCipher.IV = deviceGuid.ToByteArray();

                using (FileStream inputFileStream = new FileStream(firmwareFilePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    byte[] fileHash = GetFileHash(inputFileStream, inputFileStream.Length);

                    if (fileHash.Length != HashLength)
                        throw new InvalidDataException("Invalid Hash Length");

                    // Hashing moved the stream to its end, so it is rewound before the payload is
                    // copied.
                    inputFileStream.Seek(0, SeekOrigin.Begin);

                    using (BinaryReader inputFileReader = new BinaryReader(inputFileStream))
                    {
                        using (FileStream outputFileStream = new FileStream(outputPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                        {
                            using (CryptoStream encryptedStream = new CryptoStream(outputFileStream, aesCipher.CreateEncryptor(), CryptoStreamMode.Write))
                            {
                                using (BinaryWriter encryptedStreamWriter = new BinaryWriter(encryptedStream))
                                {
                                    WriteGuid(encryptedStreamWriter, deviceGuid);
                                    WriteVersion(encryptedStreamWriter, FileVersion);
                                    WriteString(encryptedStreamWriter, description);
                                    WriteString(encryptedStreamWriter, fileName);
                                    WriteDateTime(encryptedStreamWriter, fileTime);
                                    encryptedStreamWriter.Write(inputFileStream.Length);
                                    encryptedStreamWriter.Write(fileHash, 0, HashLength);

                                    long bytesLeftToWrite = inputFileStream.Length;
                                    byte[] buffer = new byte[1024];

                                    while (bytesLeftToWrite > 0)
                                    {
                                        long bytesToWrite = bytesLeftToWrite;

                                        if (bytesToWrite > buffer.Length)
                                            bytesToWrite = buffer.Length;

                                        // A short read throws instead of writing fewer bytes than
                                        // the length already stored in the header.
                                        if (inputFileReader.Read(buffer, 0, (int)bytesToWrite) != bytesToWrite)
                                            throw new IOException("Error reading file.");

                                        encryptedStreamWriter.Write(buffer, 0, (int)bytesToWrite);
                                        bytesLeftToWrite -= bytesToWrite;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates and opens a container made by Create for the same device guid. Any earlier
        /// reader is released first, and m_filePath stays empty unless the whole open succeeds.
        /// </summary>
        public void Open(string filePath)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException();

            m_filePath = string.Empty;

            if (m_reader != null)
                m_reader.Dispose();
            m_reader = null;

            using (Aes aesCipher = new AesManaged())
            {
                aesCipher.Padding = PaddingMode.Zeros;
                aesCipher.KeySize = 128;
                aesCipher.Key = m_deviceGuid.ToByteArray();
                aesCipher.IV = m_deviceGuid.ToByteArray();
                
                FileStream inputFileStream = null;
                CryptoStream decryptedStream = null;
                BinaryReader inputFileReader = null;

                try
                {
                    // The first pass checks the guid, parses the header and hashes the payload,
                    // then disposes its streams, because a CryptoStream cannot seek back. The
                    // second pass reopens the file, parses the header again and keeps the reader,
                    // which then sits at payload offset 0.
                    for (int x = 1; x <= 2; x++)
                    {
                        inputFileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                        decryptedStream = new CryptoStream(inputFileStream, aesCipher.CreateDecryptor(), CryptoStreamMode.Read);
                        inputFileReader = new BinaryReader(decryptedStream);
                        Guid deviceID = ReadGuid(inputFileReader);

                        // A container decrypted with another guid's key yields a different leading
                        // guid, so it is rejected here.
                        if (!deviceID.Equals(m_deviceGuid))
                            throw new FormatException("Invalid File Format");

                        m_version = ReadVersion(inputFileReader);
                        m_description = ReadString(inputFileReader);
                        m_fileName = ReadString(inputFileReader);
                        m_fileUtcTime = ReadDateTime(inputFileReader);
                        m_fileLength = inputFileReader.ReadInt64();
                        m_fileHash = inputFileReader.ReadBytes(HashLength);

                        if (x < 2)
                        {
                            byte[] fileHash = GetFileHash(decryptedStream, m_fileLength);
                            inputFileReader.Dispose();
                            decryptedStream.Dispose();
                            inputFileStream.Dispose();

                            if (!ArraysAreEqual(m_fileHash, fileHash))
                                throw new InvalidDataException("Corrupted File");
                        }
                        else
                        {
                            m_filePath = filePath;
                            m_filePosition = 0;
                            m_reader = inputFileReader;
                        }
                    }
                }
                finally
                {
                    // A null m_reader means the second pass never finished, so whatever streams
                    // the locals still hold are closed here.
                    if (m_reader == null)
                    {
                        if (inputFileReader != null)
                            inputFileReader.Dispose();

                        if (decryptedStream != null)
                            decryptedStream.Dispose();

                        if (inputFileStream != null)
                            inputFileStream.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Reads payload bytes and caps count at the bytes left before m_fileLength, so the zero
        /// padding after the payload is never returned. With a length of 1000, a position of 900
        /// and a count of 256, only 100 bytes are asked for, and after that each call returns 0.
        /// </summary>
        public int Read(byte[] bytes, int index, int count)
        {
            int bytesRead = 0;

            long bytesAvailable = m_fileLength - m_filePosition;

            if (bytesAvailable > 0)
            {
                if (count > bytesAvailable)
                    count = (int)bytesAvailable;

                bytesRead = m_reader.Read(bytes, index, count);
            }

            m_filePosition += bytesRead;
            return bytesRead;
        }

        // Properties
        public string Description
        {
            get
            {
                return m_description;
            }
        }

        public string FileName
        {
            get
            {
                return m_fileName;
            }
        }

        public DateTime FileTime
        {
            get
            {
                return m_fileUtcTime;
            }
        }

        public long Length
        {
            get
            {
                return m_fileLength;
            }
        }

        /// <summary>
        /// Payload offset reached by Read. It is reset to 0 by Open.
        /// </summary>
        public long Position
        {
            get
            {
                return m_filePosition;
            }
        }

        // Static Methods
        public static bool IsValid(Guid deviceGuid, string filePath)
        {
            bool valid = false;

            try
            {
                FirmwareFile firmwareFile = new FirmwareFile(deviceGuid);
                firmwareFile.Open(filePath);
                firmwareFile.Close();
                valid = true;
            }
            catch
            {
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Picks the extension from the vendor guid: hnfa for Device.AddpVendorGuid_R1, hnfb for
        /// Device.AddpVendorGuid_R2, and hnfx for any other guid.
        /// </summary>
        public static string FileExtension(Guid vendorGuid)
        {
            if (vendorGuid.Equals(Device.AddpVendorGuid_R1))
                return "hnfa";
            else if (vendorGuid.Equals(Device.AddpVendorGuid_R2))
                return "hnfb";

            return "hnfx";
        }

        /// <summary>
        /// Builds a "title (*.ext)|*.ext" pair in the form used by file-dialog filters, with the
        /// extension from FileExtension.
        /// </summary>
        public static string FileFilter(Guid vendorGuid)
        {
            return string.Format("{0} (*.{1})|*.{1}", FileTitle, FileExtension(vendorGuid));
        }
    }
}
