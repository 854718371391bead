namespace DrateRo.WelriTec
{
    /// <summary>
    /// The player screens' receiver of audio focus notifications.
    /// </summary>
    public class PlayAudio : INotificationReceiver
    {
    }
}
