// Stand-in for XACT's bank builder that writes silent placeholder banks.
// XACT (Windows only) is not available, so this writes the five files SoundManager opens, in the
// binary layout MonoGame 3.8.3's AudioEngine, WaveBank and SoundBank read (all little-endian):
//   sounds.xgs            categories Default and Music; per-cue variables Distance,
//                         OrientationAngle (needed by Cue.Apply3D) and Volume (Cue.SetVariable)
//   sfx.xwb / sfx.xsb     one 0.25 s silent wave and one cue per name in Cues.Sfx (category Default)
//   music.xwb / music.xsb one 3 s silent wave and one cue per name in Cues.Music (category Music),
//                         played by a PlayWave event with loop count 255 (loops forever)
// Usage: XactBanks <output folder>
using System;
using System.IO;
using System.Text;

namespace XactBanks
{
    static class Program
    {
        const int SampleRate = 22050;       // mono 16-bit PCM
        const byte ZeroDb = 180;            // XACT volume byte for about 0 dB
        const ushort CategoryDefault = 0;   // index of the category in sounds.xgs
        const ushort CategoryMusic = 1;

        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: XactBanks <output folder>");
                return 1;
            }
            string dir = args[0];
            Directory.CreateDirectory(dir);

            File.WriteAllBytes(Path.Combine(dir, "sounds.xgs"), Settings());
            File.WriteAllBytes(Path.Combine(dir, "sfx.xwb"), WaveBank("sfx", Cues.Sfx.Length, 0.25));
            File.WriteAllBytes(Path.Combine(dir, "sfx.xsb"), SoundBank("sfx", Cues.Sfx, CategoryDefault, false));
            File.WriteAllBytes(Path.Combine(dir, "music.xwb"), WaveBank("music", Cues.Music.Length, 3.0));
            File.WriteAllBytes(Path.Combine(dir, "music.xsb"), SoundBank("music", Cues.Music, CategoryMusic, true));

            Console.WriteLine("XactBanks: wrote silent placeholder banks ({0} sfx, {1} music cues) to {2}",
                Cues.Sfx.Length, Cues.Music.Length, Path.GetFullPath(dir));
            return 0;
        }

        // Writes a NUL-terminated ASCII string.
        static void Str(BinaryWriter w, string s)
        {
            w.Write(Encoding.ASCII.GetBytes(s));
            w.Write((byte)0);
        }

        // Writes s into a fixed 64-byte, NUL-padded field.
        static void Name64(BinaryWriter w, string s)
        {
            var b = new byte[64];
            Encoding.ASCII.GetBytes(s, 0, s.Length, b, 0);
            w.Write(b);
        }

        // Goes back to offset `at`, writes a u32 there, and returns to the end.
        static void Patch(BinaryWriter w, long at, long value)
        {
            long end = w.BaseStream.Position;
            w.BaseStream.Position = at;
            w.Write((uint)value);
            w.BaseStream.Position = end;
        }

        // ---- .xgs: global settings (categories and variables) ----
        static byte[] Settings()
        {
            string[] categories = { "Default", "Music" };
            // name, flags (1 public, 4 per-cue, 8 reserved), init, min, max
            var variables = new (string name, byte flags, float init, float min, float max)[]
            {
                ("Distance", 1 | 4 | 8, 0f, 0f, float.MaxValue),
                ("OrientationAngle", 1 | 4 | 8, 0f, -180f, 180f),
                ("Volume", 1 | 4, 0f, -96f, 0f),
            };

            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("XGSF"));
            w.Write((ushort)45);                    // 4: tool version
            w.Write((ushort)42);                    // 6: format version
            w.Write((ushort)0);                     // 8: crc (not checked)
            w.Write(0u); w.Write(0u);               // 10: last modified
            w.Write((byte)1);                       // 18: platform
            w.Write((ushort)categories.Length);     // 19
            w.Write((ushort)variables.Length);      // 21
            w.Write((ushort)0x16); w.Write((ushort)0x16); // 23, 25: unknown
            w.Write((ushort)0);                     // 27: RPC curves
            w.Write((ushort)0);                     // 29: DSP presets
            w.Write((ushort)0);                     // 31: DSP parameters
            while (ms.Position < 77) w.Write((byte)0); // 33..76: offsets, patched below

            Patch(w, 33, ms.Position);              // categories, 10 bytes each
            foreach (var c in categories)
            {
                w.Write((byte)255);                 // max instances: no limit
                w.Write((ushort)0);                 // fade in (ms)
                w.Write((ushort)0);                 // fade out (ms)
                w.Write((byte)0);                   // instance flags
                w.Write((ushort)0xFFFF);            // parent
                w.Write(ZeroDb);                    // volume
                w.Write((byte)(c == "Music" ? 3 : 2)); // visibility: 1 background music, 2 public
            }

            Patch(w, 37, ms.Position);              // variables, 13 bytes each
            foreach (var v in variables)
            {
                w.Write(v.flags);
                w.Write(v.init);
                w.Write(v.min);
                w.Write(v.max);
            }

            Patch(w, 57, ms.Position);              // category names
            foreach (var c in categories) Str(w, c);
            Patch(w, 61, ms.Position);              // variable names
            foreach (var v in variables) Str(w, v.name);
            return ms.ToArray();
        }

        // ---- .xwb: wave bank of `count` silent mono 16-bit PCM waves of `seconds` each ----
        static byte[] WaveBank(string bankName, int count, double seconds)
        {
            int samples = (int)(SampleRate * seconds);
            int bytes = samples * 2;
            // mini-format: codec 0 (PCM) bits 0-1, channels 2-4, rate 5-22, block align 23-30,
            // bit 31 = 16-bit
            uint format = 0u | (1u << 2) | ((uint)SampleRate << 5) | (2u << 23) | (1u << 31);

            const int headerSize = 12 + 5 * 8;      // magic, version, header version, 5 segments
            const int bankDataSize = 96;
            int metaOffset = headerSize + bankDataSize;
            int metaSize = 24 * count;
            int dataOffset = (metaOffset + metaSize + 2047) / 2048 * 2048;
            int dataSize = bytes * count;

            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46);                            // version
            w.Write(44);                            // header version
            w.Write(headerSize); w.Write(bankDataSize); // segment 0: bank data
            w.Write(metaOffset); w.Write(metaSize); // segment 1: entry metadata
            w.Write(0); w.Write(0);                 // segment 2: seek tables (none)
            w.Write(0); w.Write(0);                 // segment 3: entry names (none)
            w.Write(dataOffset); w.Write(dataSize); // segment 4: wave data

            w.Write(0);                             // flags: in-memory, no names, not compact
            w.Write(count);
            Name64(w, bankName);                    // the .xsb finds the bank by this name
            w.Write(24);                            // metadata entry size
            w.Write(0);                             // entry name size
            w.Write(2048);                          // alignment
            w.Write(0);                             // compact format
            w.Write(0L);                            // build time

            for (int i = 0; i < count; i++)
            {
                w.Write(samples << 4);              // flags (0) and duration in samples
                w.Write(format);
                w.Write(i * bytes);                 // offset in segment 4
                w.Write(bytes);                     // length
                w.Write(0);                         // loop start
                w.Write(0);                         // loop length
            }

            while (ms.Position < dataOffset) w.Write((byte)0);
            w.Write(new byte[dataSize]);            // silence
            return ms.ToArray();
        }

        // ---- .xsb: one simple cue per name, cue i plays wave i of wave bank 0 ----
        // Effects use the compact sound form; music uses the complex form (one clip with one
        // PlayWave event, loop count 255 = forever).
        static byte[] SoundBank(string bankName, string[] cues, ushort category, bool loop)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("SDBK"));
            w.Write((ushort)46);                    // 4: tool version
            w.Write((ushort)43);                    // 6: format version
            w.Write((ushort)0);                     // 8: crc (not checked)
            w.Write(0u); w.Write(0u);               // 10: last modified
            w.Write((byte)1);                       // 18: platform
            w.Write((ushort)cues.Length);           // 19: simple cues
            w.Write((ushort)0);                     // 21: complex cues
            w.Write((ushort)0);                     // 23: unknown
            w.Write((ushort)cues.Length);           // 25: total cues
            w.Write((byte)1);                       // 27: wave banks
            w.Write((ushort)cues.Length);           // 28: sounds
            int namesLength = 0;
            foreach (var c in cues) namesLength += c.Length + 1;
            w.Write((ushort)namesLength);           // 30: cue name table length
            w.Write((ushort)0);                     // 32: unknown
            while (ms.Position < 74) w.Write((byte)0); // 34..73: offsets, patched below
            Name64(w, bankName);                    // sound bank name (not read by MonoGame)

            Patch(w, 58, ms.Position);              // wave bank names, 64 bytes each
            Name64(w, bankName);

            Patch(w, 42, ms.Position);              // cue names, simple cues first
            foreach (var c in cues) Str(w, c);

            // Sounds (and, for music, each sound's clip event list right after it).
            var soundOffsets = new long[cues.Length];
            Patch(w, 70, ms.Position);
            for (int i = 0; i < cues.Length; i++)
            {
                soundOffsets[i] = ms.Position;
                w.Write((byte)(loop ? 1 : 0));      // flags: bit 0 complex
                w.Write(category);
                w.Write(ZeroDb);                    // volume
                w.Write((short)0);                  // pitch
                w.Write((byte)0);                   // priority
                w.Write((ushort)0);                 // entry length / filter (skipped)
                if (!loop)
                {
                    w.Write((ushort)i);             // track
                    w.Write((byte)0);               // wave bank
                    continue;
                }
                w.Write((byte)1);                   // clips
                w.Write(ZeroDb);                    // clip volume
                long clipOffsetAt = ms.Position;
                w.Write(0u);                        // clip event list offset, patched below
                w.Write(0u);                        // filter settings (off)
                Patch(w, clipOffsetAt, ms.Position);
                w.Write((byte)1);                   // events
                w.Write(1u);                        // type 1 = PlayWave, time 0
                w.Write((ushort)0);                 // random offset
                w.Write((ushort)0);                 // skipped
                w.Write((ushort)i);                 // track
                w.Write((byte)0);                   // wave bank
                w.Write((byte)255);                 // loop count: forever
                w.Write((ushort)0);                 // pan angle
                w.Write((ushort)0);                 // pan arc
            }

            Patch(w, 34, ms.Position);              // simple cues, 5 bytes each
            foreach (var offset in soundOffsets)
            {
                w.Write((byte)4);                   // flags
                w.Write((uint)offset);
            }
            return ms.ToArray();
        }
    }
}
