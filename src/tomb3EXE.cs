/*
 * Reads a table of thirty 16-bit values from a fixed offset in Tomb3.exe in the working directory
 * and returns a number chosen from the file's length. It then writes the first 19 values back to
 * the same place. openTR3Exe must run first, because it fills levels, which the getter, setter and
 * saveEXE all use.
 */
using System;
using System.IO;

namespace SecretCounter
{
    class tomb3EXE
    {
        private ushort[] levels;
        private FileStream fs;
        private BinaryReader br;
        private BinaryWriter bx;

        void saveInt16(short valor)
        {
            byte[] buffer = BitConverter.GetBytes(valor);

            fs.Write(buffer, 0, 2);
        }

        int readInt16()
        {
            byte[] buffer = new byte[2];

            fs.Read(buffer, 0, 2);

            // BitConverter uses the machine's byte order, the same order saveInt16 writes in, so
            // values read and saved unchanged stay identical.
            return BitConverter.ToUInt16(buffer, 0);
        }

        /// <summary>
        /// Returns -1 when the file cannot be opened.
        /// </summary>
        public int openTR3Exe()
        {
            long primerByte, ultimoByte;
            int version = -1;

            fs = null;
            try
            {
                fs = File.OpenRead("Tomb3.exe");
            }
            catch
            {
                if(fs == null)
                    return -1;
            }

            br = new BinaryReader(fs);

            if (br == null)
                return -1;

            fs.Seek(0, SeekOrigin.Begin);
            primerByte = fs.Position;
            fs.Seek(0, SeekOrigin.End);
            ultimoByte = fs.Position;

            // The file length alone picks the result: 966656 bytes gives 1, 967680 gives 2, and
            // any other length gives 3.
            if(ultimoByte - primerByte == 966656)
            {
                version = 1;
                fs.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                  if(ultimoByte - primerByte == 967680)
                  {
                        version = 2;
                        fs.Seek(0, SeekOrigin.Begin);
                  }
                  else
                        version = 3;
            }

            levels = new ushort[30];
            // The table is read from this offset whatever the length turned out to be.
            fs.Seek(0xC56BA, SeekOrigin.Begin);

            for (int i = 0; i < 30; i++)
                levels[i] = Convert.ToUInt16(readInt16());

            fs.Close();

            return version;
        }

        public void saveEXE()
        {
            int i;

            fs = File.OpenWrite("Tomb3.exe");
            bx = new BinaryWriter(fs);

            if (bx == null)
                return;

            fs.Seek(0xC56BA, SeekOrigin.Begin);

            // Writes entries 0 to 18, two bytes each, so 38 bytes starting at the offset.
            for (i = 0; i < 19; i++)
                saveInt16((short)levels[i]);

            fs.Close();
        }

        /// <summary>
        /// level must be 0 to 29.
        /// </summary>
        public ushort getSecretLevel(int level)
        {
            return levels[level];
        }

        public void setSecretLevel(ushort value, int pos)
        {
            levels[pos] = value;
        }
    }
}
