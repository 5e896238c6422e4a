/*
 * Sound controls that shared code calls, implemented on Android by AudioService.
 */
namespace wheathernaviapp1
{
    public interface IAudio
    {
        void PlayAudioFile(string fileName);
        void muteaudio();
        void unmuteaudio();
        void stopaudio();
    }
}
