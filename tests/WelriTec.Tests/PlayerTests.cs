/*
 * Drives both player screens from the home list. Open makes a fresh install and picks a list
 * position: 0 opens the detail player on the first track, 1 opens it on the second, and 3 opens
 * the HTML player on the first. Player reads the printed player line for file, playing state and
 * position in ms, and Line reads the time label, buttons and check boxes. Timings rest on the
 * device's wait command and the track lengths of 2, 3 and 2.5 s, so the ranges and timeouts leave
 * slack for time passing between commands.
 */
using System.Linq;
using Xunit;
using static WelriTec.Tests.AppRun;

namespace WelriTec.Tests
{
    /// <summary>Playback, Next and Prev, Play All and the repeats, audio focus and back on the two player screens (tracks of 2, 3 and 2.5 s).</summary>
    public class PlayerTests
    {
        /// <summary>
        /// Each call builds a new AppRun, so every test starts with the saved theme and service
        /// address cleared.
        /// </summary>
        static AppRun Open(int row)
        {
            return new AppRun().Launch().Do("item listView_HomeScreen " + row);
        }

        /// <summary>
        /// After 1.3 s on the 3 s second track, the label reads total then elapsed time in whole
        /// seconds: 3 and 1. Rewind lands between 0 and 800 ms, and fast-forward after it lands
        /// between 1000 and 1800. A seek to 2000 moves the player and updates the label to 2 s. The
        /// second tap on buttonStart pauses and gives the button a different background from the
        /// playing one.
        /// </summary>
        [Fact]
        public void Player_PlaysPausesShowsTimeSkipsAndSeeks()
        {
            using (var app = Open(1).Do("tap buttonStart", "wait 1.3"))
            {
                string screen = app.Screen;
                Assert.Equal("textViewTime TextView text=\"0 : 0 : 3 - 0 : 0 : 1\" color=#FFFFFFFF", Line(screen, "textViewTime"));
                Assert.Contains("background=@android:17301539", Line(screen, "buttonStart"));
                Assert.True(Player(screen).playing);

                Assert.InRange(Player(app.Do("tap button_rew").Screen).position, 0, 800);
                Assert.InRange(Player(app.Do("tap button_ff").Screen).position, 1000, 1800);
                screen = app.Do("seek AudioSeekBar 2000").Screen;
                Assert.InRange(Player(screen).position, 2000, 2400);
                Assert.Contains("text=\"0 : 0 : 3 - 0 : 0 : 2\"", Line(screen, "textViewTime"));

                screen = app.Do("tap buttonStart").Screen;
                Assert.False(Player(screen).playing);
                Assert.Contains("background=@android:17301540", Line(screen, "buttonStart"));
            }
        }

        /// <summary>
        /// Before playback the time label holds the track title. Once the 2 s first track plays,
        /// the label shows 2 and 1 after 1.3 s, and a second tap pauses.
        /// </summary>
        [Fact]
        public void HtmlPlayer_PlaysPausesAndShowsTime()
        {
            using (var app = Open(3))
            {
                Assert.Equal("textViewTime TextView text=\"Morning Prayer\" typeface=TimmanaRegular.ttf", Line(app.Screen, "textViewTime"));
                string screen = app.Do("tap buttonStart", "wait 1.3").Screen;
                Assert.Contains("text=\"0 : 0 : 2 - 0 : 0 : 1\"", Line(screen, "textViewTime"));
                Assert.True(Player(screen).playing);
                Assert.False(Player(app.Do("tap buttonStart").Screen).playing);
            }
        }

        /// <summary>
        /// From the first track, Prev wraps to the last one, Night Psalm on the third file. Next
        /// from there wraps back to the first, then moves on to the second.
        /// </summary>
        [Fact]
        public void NextAndPrev_WrapAroundTheTracks()
        {
            using (var app = Open(0))
            {
                string screen = app.Do("tap button_Prev").Screen;
                Assert.Contains("text=\"Night Psalm\"", Line(screen, "textViewHeading"));
                Assert.Equal("imageViewDetail ImageView image=@Track3", Line(screen, "imageViewDetail"));
                Assert.Equal("Track3.wav", Player(screen).file);
                screen = app.Do("tap button_Next").Screen;
                Assert.Contains("text=\"Morning Prayer\"", Line(screen, "textViewHeading"));
                Assert.Equal("Track1.wav", Player(screen).file);
                Assert.Equal("Track2.wav", Player(app.Do("tap button_Next").Screen).file);
            }
        }

        [Fact]
        public void HtmlNextAndPrev_WrapAroundTheTracks()
        {
            using (var app = Open(3))
            {
                string screen = app.Do("tap imageButton_Prev").Screen;
                Assert.Contains("text=\"Night Psalm\"", Line(screen, "textViewTime"));
                Assert.Equal("Track3.wav", Player(screen).file);
                // The track reached this way plays to its end (2.5 s) and shows the play icon again.
                screen = app.Do("tap buttonStart", "tap button_ff", "tap button_ff", "wait 0.9").Screen;
                Assert.Equal(("Track3.wav", false), (Player(screen).file, Player(screen).playing));
                Assert.Contains("background=@android:17301540", Line(screen, "buttonStart"));
                screen = app.Do("tap imageButton_Next").Screen;
                Assert.Contains("text=\"Morning Prayer\"", Line(screen, "textViewTime"));
                Assert.Equal("Track1.wav", Player(screen).file);
                // Only one player is left unreleased after the tracks change, so each switch
                // releases the player before it.
                Assert.Single(app.Device.Players, p => !p.Released);
            }
        }

        /// <summary>
        /// With repeat on, after 2.6 s the 2 s first track is about 0.6 s into a second pass, hence
        /// 300 to 900 ms, and still playing.
        /// </summary>
        [Fact]
        public void RepeatReplaysTheTrack_AndRepeatAllGoesOn()
        {
            using (var app = Open(0).Do("tap checkBoxRepeat", "tap buttonStart", "wait 2.6"))
            {
                var player = Player(app.Screen);
                Assert.Equal(("Track1.wav", true), (player.file, player.playing));
                Assert.InRange(player.position, 300, 900);

                // Turning repeat off and Repeat All on disables Next. The end of the track then
                // moves playback to the second track, Evening Hymn, within 4 s.
                string screen = app.Do("tap checkBoxRepeat", "tap checkBoxRepeatAll").Screen;
                Assert.Equal("button_Next Button disabled text=\"Next\"", Line(screen, "button_Next"));
                screen = app.WaitFor(s => Player(s).file == "Track2.wav", 4);
                Assert.True(Player(screen).playing);
                Assert.Contains("text=\"Evening Hymn\"", Line(screen, "textViewHeading"));
            }
        }

        /// <summary>
        /// Play All disables Prev while it is on. Because the tracks last 2 and 3 s, the next file
        /// is awaited for 4 and then 5 s.
        /// </summary>
        [Fact]
        public void PlayAll_PlaysOnePassThenSwitchesItselfOff()
        {
            using (var app = Open(0).Do("tap checkBoxPlayAll", "tap buttonStart"))
            {
                Assert.Contains("disabled", Line(app.Screen, "button_Prev"));
                Assert.Equal("Track2.wav", Player(app.WaitFor(s => Player(s).file == "Track2.wav", 4)).file);
                Assert.True(Player(app.WaitFor(s => Player(s).file == "Track3.wav", 5)).playing);
                // After the 2.5 s third track, Play All clears itself and playback stops there
                // instead of wrapping to the first track. Prev and Next then lose their disabled
                // flag.
                string screen = app.WaitFor(s => Line(s, "checkBoxPlayAll").EndsWith("checked=false"), 5);
                Assert.Equal(("Track3.wav", false), (Player(screen).file, Player(screen).playing));
                Assert.Equal("button_Prev Button text=\"Prev\"", Line(screen, "button_Prev"));
                Assert.Equal("button_Next Button text=\"Next\"", Line(screen, "button_Next"));
            }
        }

        /// <summary>
        /// A transient loss pauses and Gain resumes. A loss that may duck keeps playing at volume 0
        /// on both channels, and Gain sets both to 0.977. The volume line is printed last, hence
        /// EndsWith on the trimmed screen.
        /// </summary>
        [Fact]
        public void AudioFocus_LossPausesDuckMutesAndGainRestores()
        {
            using (var app = Open(1).Do("tap buttonStart", "focus LossTransient"))
            {
                Assert.False(Player(app.Screen).playing);
                Assert.True(Player(app.Do("focus Gain").Screen).playing);

                string screen = app.Do("focus LossTransientCanDuck").Screen;
                Assert.True(Player(screen).playing);
                Assert.EndsWith("volume 0/0", screen.Trim());
                Assert.EndsWith("volume 0.977/0.977", app.Do("focus Gain").Screen.Trim());
            }
        }

        /// <summary>
        /// After the user's own pause, a full Loss followed by Gain leaves the player paused,
        /// unlike the loss-paused case above.
        /// </summary>
        [Fact]
        public void AudioFocus_GainAfterAUserPauseDoesNotResume()
        {
            using (var app = Open(1).Do("tap buttonStart", "tap buttonStart", "focus Loss", "focus Gain"))
                Assert.False(Player(app.Screen).playing);
        }

        /// <summary>
        /// On the HTML screen a full, not transient, Loss pauses, and Gain resumes playback.
        /// </summary>
        [Fact]
        public void HtmlAudioFocus_LossPausesAndGainResumes()
        {
            using (var app = Open(3).Do("tap buttonStart", "focus Loss"))
            {
                Assert.False(Player(app.Screen).playing);
                Assert.True(Player(app.Do("focus Gain").Screen).playing);
            }
        }

        /// <summary>
        /// Positions 0 and 3 cover the detail and HTML screens. After back and a further 0.5 s, no
        /// player on the device is still playing.
        /// </summary>
        [Fact]
        public void Back_StopsPlaybackAndReturnsHome_OnBothScreens()
        {
            foreach (int row in new[] { 0, 3 })
            {
                using (var app = Open(row).Do("tap buttonStart", "back"))
                {
                    Assert.Equal("MainActivity", Activity(app.Screen));
                    app.Do("wait 0.5");
                    Assert.DoesNotContain(app.Device.Players, p => p.IsPlaying);
                    // The player screen is finished, and its player released with it.
                    Assert.DoesNotContain(app.Device.Players, p => !p.Released);
                }
            }
        }
    }
}
