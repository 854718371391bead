// Stand-in for Android's media services (Xamarin's Android.Media): a MediaPlayer that reads the
// length of the app's WAV resource and follows the clock without making a sound, and an
// AudioManager that always grants focus and keeps the listener for the device's focus command.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Android.Content;
using AndroidStandIn;

namespace Android.Media
{
    public enum AudioFocus
    {
        None = 0,
        Gain = 1,
        GainTransient = 2,
        GainTransientMayDuck = 3,
        Loss = -1,
        LossTransient = -2,
        LossTransientCanDuck = -3
    }

    public enum AudioFocusRequest
    {
        Failed = 0,
        Granted = 1
    }

    public enum Stream
    {
        Music = 3
    }

    public class AudioManager : Java.Lang.Object
    {
        public interface IOnAudioFocusChangeListener
        {
            void OnAudioFocusChange(AudioFocus focusChange);
        }

        internal IOnAudioFocusChangeListener Listener;

        public AudioFocusRequest RequestAudioFocus(IOnAudioFocusChangeListener l, Stream streamType, AudioFocus durationHint)
        {
            // Here the new listener just replaces the old one, while Android notifies the previous
            // focus holder of a loss when another request takes focus.
            Listener = l;
            return AudioFocusRequest.Granted;
        }

        public AudioFocusRequest AbandonAudioFocus(IOnAudioFocusChangeListener l)
        {
            if (Listener == l)
                Listener = null;
            return AudioFocusRequest.Granted;
        }

        /// <summary>The device's music volume, on Android's 0 to 15 scale.</summary>
        public int GetStreamVolume(Stream streamType)
        {
            // This stub gives a fixed 10 for any stream, whereas Android reports the device's
            // current volume setting.
            return 10;
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        readonly Stopwatch clock = new Stopwatch();
        readonly Device device;
        readonly string file;
        int position;
        float left = 1, right = 1;
        Timer end;
        internal readonly Context Context;
        internal bool Released;

        MediaPlayer(Context context, string file)
        {
            Context = context;
            device = context.Device;
            this.file = file;
            var data = File.ReadAllBytes(file);
            int byteRate = 0;
            for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
            {
                string chunk = Encoding.ASCII.GetString(data, at, 4);
                if (chunk == "fmt ")
                    byteRate = BitConverter.ToInt32(data, at + 16);
                if (chunk == "data")
                {
                    Duration = (int)(BitConverter.ToInt32(data, at + 4) * 1000L / byteRate);
                    break;
                }
            }
        }

        public event EventHandler Completion;
        public int Duration { get; }
        public bool IsPlaying { get; private set; }
        public int CurrentPosition => (int)Math.Min(Duration, position + clock.ElapsedMilliseconds);

        /// <summary>Null for resource id 0, as Android returns null when it cannot create the player.</summary>
        public static MediaPlayer Create(Context context, int resid)
        {
            if (resid == 0)
                return null;
            var player = new MediaPlayer(context, context.Resources.FileOf(resid, "raw"));
            lock (context.Device.Players)
                context.Device.Players.Add(player);
            return player;
        }

        public void Start()
        {
            if (IsPlaying)
                return;
            if (position >= Duration)
                position = 0;
            IsPlaying = true;
            clock.Restart();
            ScheduleEnd();
        }

        public void Pause()
        {
            position = CurrentPosition;
            clock.Reset();
            IsPlaying = false;
            end?.Dispose();
        }

        public void SeekTo(int msec)
        {
            position = Math.Max(0, Math.Min(Duration, msec));
            if (IsPlaying)
            {
                clock.Restart();
                ScheduleEnd();
            }
        }

        public void SetVolume(float leftVolume, float rightVolume)
        {
            left = leftVolume;
            right = rightVolume;
        }

        void ScheduleEnd()
        {
            end?.Dispose();
            end = new Timer(x => device.Post(CheckEnd), null, Duration - CurrentPosition, Timeout.Infinite);
        }

        /// <summary>On the UI thread: a track still playing at its end completes.</summary>
        void CheckEnd()
        {
            if (!IsPlaying || Released)
                return;
            if (CurrentPosition < Duration)
            {
                ScheduleEnd();
                return;
            }
            Pause();
            Completion?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Stops the player and frees it, as Android's release does.</summary>
        public void Release()
        {
            Pause();
            // Android throws IllegalStateException when a released player is used again, but here
            // later calls still work, and this flag only keeps CheckEnd from raising Completion.
            Released = true;
        }

        protected override void Dispose(bool disposing)
        {
            Release();
        }

        public override string ToString()
        {
            return "player " + Path.GetFileName(file) + " " + (IsPlaying ? "playing " : "paused ") + CurrentPosition + "/" + Duration + " ms volume " + left.ToString("0.###") + "/" + right.ToString("0.###");
        }
    }
}
