namespace DrateRo.WelriTec
{
    /// <summary>
    /// The owner of an audio focus request, handed to NotificationManager.RequestAudioResources.
    /// </summary>
    public interface INotificationReceiver
    {
    }
}
