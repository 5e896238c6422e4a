/*
 * Gives shared code, through DependencyService and IAudio, one MediaPlayer that switches sounds,
 * mutes by volume and stops.
 */
using Android.Media;
using Xamarin.Forms;
using wheathernaviapp1;

[assembly: Dependency(typeof(AudioService))]
namespace wheathernaviapp1
{
    // Plays the weather's sound from the app's assets, looping, on one MediaPlayer.
    public class AudioService : IAudio
    {
        private readonly MediaPlayer player = new MediaPlayer();

        public void PlayAudioFile(string fileName)
        {
            // Reset puts the player back in its idle state, which SetDataSource needs when a sound
            // is already playing.
            player.Reset();
            player.SetDataSource(Forms.Context.Assets.OpenFd(fileName));
            player.Looping = true;
            player.Prepare();
            player.Start();
        }

        public void muteaudio()
        {
            // Zero volume keeps the sound running, so unmuting resumes it.
            player.SetVolume(0, 0);
        }

        public void unmuteaudio()
        {
            player.SetVolume(1, 1);
        }

        public void stopaudio()
        {
            player.Stop();
        }
    }
}
