using System.IO;
using Xunit;

namespace SecretCounter
{
    public class Tomb3EXETests
    {
        static byte[] MakeExe(int size)
        {
            // A fresh temp directory per call means size 0 leaves no Tomb3.exe to find.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            byte[] data = new byte[size];
            if (size > 0)
            {
                data[0xC56BA + 3 * 2] = 7;
                // Level 19 and the last byte sit outside the 19 saved counts, so the save test
                // shows they stay unchanged.
                data[0xC56BA + 19 * 2] = 5;
                // Counts are 16-bit little-endian values two bytes apart, so this high byte makes
                // level 5 read 32768.
                data[0xC56BA + 5 * 2 + 1] = 0x80;
                data[size - 1] = 0xFF;
                File.WriteAllBytes("Tomb3.exe", data);
            }
            return data;
        }

        [Fact]
        public void OpenTellsVersionBySizeAndReadsCounts()
        {
            // Any size other than the first two reads as version 3.
            int[] sizes = { 966656, 967680, 900000 };
            for (int i = 0; i < sizes.Length; i++)
            {
                MakeExe(sizes[i]);
                tomb3EXE exe = new tomb3EXE();
                Assert.Equal(i + 1, exe.openTR3Exe());
                Assert.Equal(7, exe.getSecretLevel(3));
                Assert.Equal(0, exe.getSecretLevel(4));
                Assert.Equal(32768, exe.getSecretLevel(5));
            }
        }

        [Fact]
        public void SaveWritesFirst19CountsInPlace()
        {
            byte[] expected = MakeExe(966656);
            tomb3EXE exe = new tomb3EXE();
            exe.openTR3Exe();
            exe.setSecretLevel(9, 3);
            // 260 is 0x0104, stored as low byte 4 then high byte 1.
            exe.setSecretLevel(260, 18);
            exe.saveEXE();

            expected[0xC56BA + 3 * 2] = 9;
            expected[0xC56BA + 18 * 2] = 4;
            expected[0xC56BA + 18 * 2 + 1] = 1;
            Assert.Equal(expected, File.ReadAllBytes("Tomb3.exe"));
        }

        [Fact]
        public void OpenWithoutFileGivesMinusOne()
        {
            MakeExe(0);
            tomb3EXE exe = new tomb3EXE();
            Assert.Equal(-1, exe.openTR3Exe());
            MakeExe(966656);
            exe.openTR3Exe();
            File.Delete("Tomb3.exe");
            Assert.Equal(-1, exe.openTR3Exe());
        }
    }
}
