/*
 * Changes the tempo and pitch of WAV bytes on Android by passing them through two temporary files
 * in persistent storage and a SoundTouch Java object; on other platforms the bytes come back
 * unchanged. Ponticello picks the path, and PonticelloAndroid writes the input, processes it,
 * rebuilds the output and deletes both files.
 */
using UnityEngine;
using System.IO;

namespace Assets.Scripts.Frame.Helpers
{
    public class PonticelloHelper
    {
        public PonticelloHelper()
        {
        }

        public static byte[] PonticelloAndroid(byte[] buff,float tempo,float pitch)
        {
            string orgfile = System.IO.Path.Combine(Application.persistentDataPath, "ponticeSource.wav");
            string outfile = System.IO.Path.Combine(Application.persistentDataPath, "ponticeOut.wav");          
            File.WriteAllBytes(orgfile, buff);

            using (AndroidJavaObject st = new AndroidJavaObject("net.surina.soundtouch.SoundTouch"))
            {
                st.Call("setTempo", tempo);
                st.Call("setPitchSemiTones", pitch);
                int ret = st.Call<int>("processFile", orgfile, outfile);
                if (ret != 0)
                {
                    return null;//转码失败
                }
            }
            var outBuff = File.ReadAllBytes(outfile);
            //需要特殊处理，因为soundtouch转成的wav文件会丢失wav文件头
            byte[] tarBuff = new byte[outBuff.Length - 12];
            for (int i = 0; i < 36; ++i)
            {
                tarBuff[i] = outBuff[i];
            }
            int insertPos = 36 + 12;
            for (int i = insertPos; i < outBuff.Length; ++i)
            {
                tarBuff[insertPos-12] = outBuff[i];
                insertPos++;
            }
            File.Delete(orgfile);
            File.Delete(outfile);
            return tarBuff;
        }

        public static byte[] Ponticello(byte[] buff, float tempo, float pitch)
        {
            if (Application.platform==RuntimePlatform.Android)
            {
                return PonticelloAndroid(buff, tempo, pitch);
            }

            return buff;
        }
    }


}
