/*
 * A game component that plays one looping song at a time and crossfades to a new one through the
 * player volume. ChangeSong picks a loaded song by menu slot or season and either plays it at once
 * or starts a fade. Update, run each frame by the game, lowers the volume in steps and switches to
 * NextSong once the volume is used up; otherwise it eases the volume toward MaxVolume. Initialize
 * must run before ChangeSong, since the song fields stay null until then.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GrandClassMelee
{
    /// <summary>
    /// Component that Cycles music
    /// </summary>
    public class MusicManager : Microsoft.Xna.Framework.GameComponent
    {

        /// <summary>
        /// The song last requested. Each new request is compared with it so repeats are ignored,
        /// and Update plays it once a fade finishes. It starts null, so the first request with a
        /// loaded song passes the check.
        /// </summary>
        private Song NextSong;
        private Song Menu1;
        private Song Menu2;
        private Song Autumn;
        private Song Spring;
        private Song Summer;
        private Song Winter = null;
        private bool fadingOut = false;
        /// <summary>
        /// Target volume; Update moves CurrentVolume toward it by 0.05 per update, so a change
        /// glides rather than jumps.
        /// </summary>
        public float MaxVolume = 1;
        private float CurrentVolume = 1;

        public MusicManager(Game game): base(game)
        {
            // Every song loops until ChangeSong replaces it.
            Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = true;
        }
        public override void Initialize()
        {
            ContentManager loader = Game.Content;
            Menu1 = loader.Load<Song>("Music/Menu");
            Menu2 = loader.Load<Song>("Music/Menu2");
            Spring = loader.Load<Song>("Music/Spring");
            Summer = loader.Load<Song>("Music/Summer");
            Autumn = loader.Load<Song>("Music/Autumn");
            Winter = loader.Load<Song>("Music/Winter");
        }
        public override void Update(GameTime gameTime)
        {

            if (fadingOut)
            {
                // Starting from 1, about twenty updates bring the value to zero or below. The
                // volume is not set on the update that switches songs, and the following updates
                // raise it from there in 0.05 steps.
                CurrentVolume -= .05f;
                if (CurrentVolume > 0)
                    MediaPlayer.Volume = CurrentVolume;
                else
                {
                    MediaPlayer.Play(NextSong);
                    fadingOut = false;
                }
            }
            else
            {
                if (CurrentVolume < MaxVolume)
                    CurrentVolume = Math.Min(CurrentVolume + .05f, MaxVolume);

                if (CurrentVolume > MaxVolume)
                    CurrentVolume = Math.Max(CurrentVolume - .05f, MaxVolume);

                MediaPlayer.Volume = CurrentVolume;
            }

            base.Update(gameTime);
        }
        public void ChangeSong(GameMusic gameMusic)
        {
            Song song;
            switch(gameMusic)
            {
                case GameMusic.Menu1:
                    song = Menu1;
                    break;
                case GameMusic.Menu2:
                    song = Menu2;
                    break;
                case GameMusic.Spring:
                    song = Spring;
                    break;
                case GameMusic.Summer:
                    song = Summer;
                    break;
                case GameMusic.Autumn:
                    song = Autumn;
                    break;
                case GameMusic.Winter:
                    song = Winter;
                    break;
                default:
                    song = Menu1;
                    break;
            }
            // A request for the song already pending is ignored. One for the song still playing
            // during a fade cancels the fade.
            if (song != NextSong)
            {
                // When the player's own music has control, the request is dropped and NextSong is
                // left unchanged, so the same request can succeed later.
                if (MediaPlayer.GameHasControl)
                {
                    // While playing, only a song other than the active one starts a fade; when
                    // stopped or paused, the song starts at once at the current volume.
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        NextSong = song;
                        fadingOut = song != MediaPlayer.Queue.ActiveSong;
                    }
                    else
                    {
                        NextSong = song;
                        MediaPlayer.Play(song);
                        fadingOut = false;
                    }
                }
            }
        }   
        /// <summary>
        /// Same selection and fade rules as the GameMusic overload; any Season value outside the
        /// four cases falls back to Menu1.
        /// </summary>
        public void ChangeSong(Season season)
        {
            Song song;
            switch(season)
            {
                case Season.Spring:
                    song = Spring;
                    break;
                case Season.Summer:
                    song = Summer;
                    break;
                case Season.Autumn:
                    song = Autumn;
                    break;
                case Season.Winter:
                    song = Winter;
                    break;
                default:
                    song = Menu1;
                    break;
            }
            if (song != NextSong)
            {
                if (MediaPlayer.GameHasControl)
                {
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        NextSong = song;
                        fadingOut = song != MediaPlayer.Queue.ActiveSong;
                    }
                    else
                    {
                        NextSong = song;
                        MediaPlayer.Play(song);
                        fadingOut = false;
                    }
                }
            }
        }

    }
}
