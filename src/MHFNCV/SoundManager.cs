/*
 * Plays wave files through SoundPlayer, with a timer that allows an interval alarm to sound at
 * most once per period. The timer's Elapsed handler only sets alarmFlag; playIntervalAlarm plays
 * the sound and clears the flag only when that flag is set. Starting a new sound always stops and
 * disposes the previous player first.
 */
using System.Windows;
using System.Media;
using System.Timers;

namespace MHFNCV
{
    /// <summary>
    /// SoundManagerクラス
    /// </summary>
    public class SoundManager 
    {
        private System.Timers.Timer systemTimer;
        private SoundPlayer player = null;
        private bool alarmFlag;

        public SoundManager()
        {
            systemTimer = new System.Timers.Timer();
            systemTimer.Elapsed += new ElapsedEventHandler(setAlarmFlag);
            // The default period is 60000 ms, which is one minute; setAlarmTimer replaces it.
            systemTimer.Interval = 60000;
            systemTimer.AutoReset = true;
            systemTimer.Enabled = false;
        }

        private void setAlarmFlag(object sender, ElapsedEventArgs e)
        {
            // With no SynchronizingObject set, System.Timers.Timer raises Elapsed on a thread-pool
            // thread, so this write happens off the caller's thread.
            alarmFlag = true;
            return;
        }

        private void setAlarmTimer(int _intervalTime)
        {
            if (systemTimer.Enabled)
            {
                systemTimer.Stop();
            }
            // Clearing the flag before restarting means the first alarm can sound only after one
            // full new interval has passed.
            alarmFlag = false;
            systemTimer.Interval = _intervalTime;
            systemTimer.Start();
            return;
        }

        private void playIntervalAlarm(string _waveFile)
        {
            if (alarmFlag)
            {
                playSound(_waveFile);                
                alarmFlag = false;
            }
            return;
        }


        private void playSound(string waveFile)
        {
            if (player != null)
            {
                StopSound();
            }
            // SoundPlayer.Play plays the file asynchronously, so this call returns before playback
            // ends.
            player = new SoundPlayer(waveFile);
            player.Play();
            return;
        }

        private void StopSound()
        {
            if (player != null)
            {
                player.Stop();
                player.Dispose();
                player = null;
            }
            return;
        }

    }
}
