/*
 * Relays Android audio focus changes for the music stream to whichever detail and HTML activities
 * have been registered through two write-only static properties. A caller first assigns the static
 * audioManager, then calls RequestAudioResources, which creates a listener and asks for permanent
 * focus. The system later calls that listener's OnAudioFocusChange, which pauses, ducks or
 * restores audio on each registered activity that is not null. ReleaseAudioResources gives focus
 * back through the same listener.
 */
using System;
using Android.Media;
using Java.Lang;
using Android.App;
using Android.Runtime;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views;

namespace DrateRo.WelriTec
{
    /// <summary>
    /// Notification manager.
    /// </summary>
    internal class NotificationManager
    {
        /// <summary>
        /// The audio manager.
        /// </summary>
        public static AudioManager audioManager;
        /// <summary>
        /// Static, so shared by every instance and every listener; while null, no detail activity
        /// is notified.
        /// </summary>
        static DetailActivity detailActivity1;
        static HtmlActivity htmlActivity1;
        /// <summary>
        /// Sets the detail activity1.
        /// </summary>
        /// <value>The detail activity1.</value>
        public static DetailActivity DetailActivity1
        {
            set
            {
                detailActivity1 = value;
            }
        }

        /// <summary>
        /// Sets the html activity1.
        /// </summary>
        /// <value>The html activity1.</value>
        public static HtmlActivity HtmlActivity1
        {
            set
            {
                htmlActivity1 = value;
            }
        }

        /// <summary>
        /// Kept so ReleaseAudioResources abandons focus with the same object that was registered;
        /// each request replaces it.
        /// </summary>
        AudioManager.IOnAudioFocusChangeListener listener;

        /// <summary>
        /// FocusChangeListener 
        /// </summary>
        class FocusChangeListener : Java.Lang.Object, AudioManager.IOnAudioFocusChangeListener
        {
            INotificationReceiver parent;
            
            public FocusChangeListener(INotificationReceiver parent)
            {
                this.parent = parent;
            }

            private void SetStatus(string message)
            {
            }

            /// <summary>
            /// Loss and LossTransient both pause, and only LossTransientCanDuck ducks; a value
            /// matching no case does nothing.
            /// </summary>
            public void OnAudioFocusChange(AudioFocus focusChange)
            {
                switch (focusChange)
                {
                    case AudioFocus.Loss:
                        {
                            if(detailActivity1!=null)
                            detailActivity1.Pause(focusChange);
                            if(htmlActivity1!=null)
                            htmlActivity1.Pause(focusChange);
                            break;
                        }
                    case AudioFocus.LossTransient:
                        {
                            if(detailActivity1!=null)
                            detailActivity1.Pause(focusChange);
                            if(htmlActivity1!=null)
                            htmlActivity1.Pause(focusChange);
                            break;
                        }
                    case AudioFocus.LossTransientCanDuck:
                        {
                            if(detailActivity1!=null)
                            detailActivity1.DuckAudio(focusChange);
                            if(htmlActivity1!=null)
                            htmlActivity1.DuckAudio(focusChange);
                            break;
                        }
                    case AudioFocus.Gain:
                        {
                            if(detailActivity1!=null)
                            detailActivity1.RestoreAudio(focusChange);
                            if(htmlActivity1!=null)
                            htmlActivity1.RestoreAudio(focusChange);
                            break;
                        }
                    // The two transient gains share one block and act just like a full Gain,
                    // restoring audio.
                    case AudioFocus.GainTransient:
                    case AudioFocus.GainTransientMayDuck:
                        {
                            if(detailActivity1!=null)
                            detailActivity1.RestoreAudio(focusChange);
                            if(htmlActivity1!=null)
                            htmlActivity1.RestoreAudio(focusChange);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Requests the audio resources.
        /// </summary>
        /// <returns><c>true</c>, if audio resources was requested, <c>false</c> otherwise.</returns>
        /// <param name="parent">Parent.</param>
        public bool RequestAudioResources(INotificationReceiver parent)
        {
            // Created before the request because the system delivers later focus changes to this
            // object.
            listener = new FocusChangeListener(parent);

            // audioManager is static and must be assigned before this call, or it throws a
            // NullReferenceException.
            AudioFocusRequest result = audioManager.RequestAudioFocus(listener,
                                      // Use the music stream.
                                      Stream.Music,
                                      // Request permanent focus.
                                      AudioFocus.Gain);
            // Any result other than Granted gives false, yet the listener stays stored.
            if (result == AudioFocusRequest.Granted)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Releases the audio resources.
        /// </summary>
        public void ReleaseAudioResources()
        {
            // Null only if RequestAudioResources was never called; the field is not cleared
            // afterwards, so a second release abandons again with the same listener.
            if (listener != null)
            {
                audioManager.AbandonAudioFocus(listener);
            }
        }
    }
}
