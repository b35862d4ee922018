// Replacement for PrecisionFramework's CSoundManager (the UI framework): there is no sound device
// here, so a sound played is logged.
namespace PrecisionFramework.Sound
{
    public class CSoundManager
    {
        private static CSoundManager mpInstance = new CSoundManager();

        public static CSoundManager Instance
        {
            get { return mpInstance; }
        }

        public void PlaySound(int nSound, bool bLoop)
        {
            PFDebug.CLog("sound " + nSound + (bLoop ? " (loop)" : ""));
        }
    }
}
