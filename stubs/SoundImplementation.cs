// Stand-in for the game's SoundImplementation: the sounds it is asked to play are counted, not heard.
namespace SoundImplementation
{
    public class SoundPlayerStatic
    {
        public static readonly SoundPlayerStatic Instance = new SoundPlayerStatic();
        public int ballAppearPlayed;
        public void PlayPlayerBallAppear() => ballAppearPlayed++;
    }
}
