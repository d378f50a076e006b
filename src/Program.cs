using System;

namespace SecretCounter
{
    class Program
    {
        static int Main(string[] args)
        {
            tomb3EXE exe = new tomb3EXE();
            int version = exe.openTR3Exe();

            if (version == -1)
            {
                Console.WriteLine("Tomb3.exe was not found in the working directory.");
                return 1;
            }

            if (args.Length > 0)
            {
                // Arguments come in pairs of level index then count; an unpaired last argument is
                // ignored.
                for (int i = 0; i + 1 < args.Length; i += 2)
                    exe.setSecretLevel(ushort.Parse(args[i + 1]), int.Parse(args[i]));

                exe.saveEXE();
                // Reopening re-reads the saved file, so the listing shows what was written.
                version = exe.openTR3Exe();
            }

            Console.WriteLine("Tomb3.exe version " + version);

            for (int i = 0; i < 19; i++)
                Console.WriteLine("Level " + i + ": " + exe.getSecretLevel(i) + " secrets");

            return 0;
        }
    }
}
