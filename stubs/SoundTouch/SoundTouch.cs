// Stands in for SoundTouch, the Java audio library that the Android build calls through AndroidJavaObject:
// tempo and pitch are held, not applied; processFile writes the WAV as the library lays it out, samples unchanged.
using System;
using System.IO;
using System.Text;

namespace net.surina.soundtouch
{
    public class SoundTouch
    {
        public float tempo, pitchSemiTones;

        public void setTempo(float tempo)
        {
            this.tempo = tempo;
        }

        public void setPitchSemiTones(float pitchSemiTones)
        {
            this.pitchSemiTones = pitchSemiTones;
        }

        public int processFile(string inputFile, string outputFile)
        {
            byte[] source;
            try
            {
                source = File.ReadAllBytes(inputFile);
            }
            catch (IOException)
            {
                return -1;
            }
            int blockAlign = source.Length < 44 ? 0 : BitConverter.ToUInt16(source, 32);
            if (blockAlign == 0)
            {
                return -1;
            }
            using (BinaryWriter writer = new BinaryWriter(File.Create(outputFile)))
            {
                writer.Write(source, 0, 36);
                writer.Write(Encoding.ASCII.GetBytes("fact"));
                writer.Write(4);
                writer.Write(BitConverter.ToInt32(source, 40) / blockAlign);
                writer.Write(source, 36, source.Length - 36);
            }
            return 0;
        }
    }
}
