/*
 * Keeps four fixed character slots indexed by PlayerIndex, plus a parallel isPlaying array that
 * marks which slots are in the match and on which team. Every team query (living teams, winners,
 * friends, enemies, team colour) reads only slots whose isPlaying value is above zero. Removing a
 * player therefore clears the flag but leaves the Character object in its slot. AddCharacter is
 * the one place that writes a team, storing the zero-based team plus one. The class also holds a
 * shared EffectList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GrandClassMelee
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class CharacterManager : Microsoft.Xna.Framework.DrawableGameComponent
    {
        Character[] characterList;
        /// <summary>
        /// Team code for each slot: 0 means not playing, and 1 to 4 is the zero-based team passed
        /// to AddCharacter plus one.
        /// </summary>
        public int[] isPlaying;
        public ImageManager ImageManager;
        public SoundManager SoundManager;

        /// <summary>
        /// Number of slots whose isPlaying value marks them as in the match.
        /// </summary>
        private int PlayerCount
        {
            get
            {
                int count = 0;
                
                for (int i = 0; i < isPlaying.Length; i++)
                {
                    if (isPlaying[i] > 0)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Builds a new list of the playing slots' characters in PlayerIndex order. The list is
        /// empty when nobody has joined.
        /// </summary>
        public List<Character> EveryCharacter
        {
            get
            {
                List<Character> characterReturnList = new List<Character>();
                for (int i = 0; i < 4; i++)
                {
                    if (isPlaying[i] > 0)
                        characterReturnList.Add(characterList[i]);
                }
                return characterReturnList;
            }
        }

        /// <summary>
        /// Counts the teams that still have a living member. A member that is
        /// dead but has Resurrect counts as alive. The result ranges from 0 to 4.
        /// </summary>
        public int LivingTeamCount
        {
            get
            {
                // One flag per team, indexed by team code minus one, so several living members of
                // one team still count once.
                int[] teams = { 0, 0, 0, 0 };
                for (int i = 0; i < 4; i++)
                {
                    if (isPlaying[i] > 0)
                        if (characterList[i].CharacterState != CharacterState.Dead || characterList[i].StatusList.Contains(Status.Resurrect))
                            teams[isPlaying[i] - 1] = 1;
                }
                return teams[0] + teams[1] + teams[2] + teams[3];
            }
        }

        public bool GameOver
        {
            get
            {
                // Also true when no team is left alive, which gives a count of zero.
                return LivingTeamCount <= 1;
            }
        }

        /// <summary>
        /// Collects living players who are not dying, takes the team of the last one found, then
        /// adds that team's other members even if they are dead. Example: One on team 1 alive, Two
        /// on team 2 dead and Three on team 1 dead gives [One, Three]. With nobody alive,
        /// winningTeam stays 0, no slot matches and the list is empty.
        /// </summary>
        public List<PlayerIndex> Winner
        {
            get
            {
                List<PlayerIndex> characterReturnList = new List<PlayerIndex>();

                foreach (Character character in EveryCharacter)
                {
                    if (character.CharacterState != CharacterState.Dead && character.CharacterState != CharacterState.Dying)
                        characterReturnList.Add(character.PlayerNumber);
                }

                int winningTeam = 0;
                foreach (PlayerIndex i in characterReturnList)
                {
                    // Overwritten on each pass, so the last living player decides the winning
                    // team.
                    winningTeam = isPlaying[(int)i];
                }

                foreach (Character character in EveryCharacter)
                {
                    if (isPlaying[(int)character.PlayerNumber] != 0 && isPlaying[(int)character.PlayerNumber] == winningTeam && !characterReturnList.Contains(character.PlayerNumber))
                        characterReturnList.Add(character.PlayerNumber);
                }

                return characterReturnList;
            }
        }

        public List<Effect> EffectList = new List<Effect>();

        public CharacterManager(Game game, ImageManager ImageManager, SoundManager SoundManager)
            : base(game)
        {
            characterList = new Character[4];
            isPlaying = new int[4];
            for (int i = 0; i < 4; i++)
            {
                // Placeholder objects, so Character() returns an object even for a slot that was
                // never filled. Initialize replaces them again.
                characterList[i] = new Character();
            }

            this.ImageManager = ImageManager;
            this.SoundManager = SoundManager;
        }

        public override void Initialize()
        {
            for (int i = 0; i < 4; i++)
            {
                characterList[i] = new Character();
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// The spriteBatch argument is ignored; this only forwards to the component's base Draw.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            base.Draw(gameTime);
        }

        public void AddCharacter(Character character, int team)
        {
            // The slot comes from the character's own PlayerNumber and replaces whatever was there
            // before.
            characterList[(int)character.PlayerNumber] = character;
            isPlaying[(int)character.PlayerNumber] = team + 1;
        }

        public void RemoveCharacter(int index)
        {
            isPlaying[index] = 0;
        }

        public void RemoveAllCharacters()
        {
            // Replaces the array instead of clearing it in place. Code that reads isPlaying
            // through this manager sees the new array, but a reference taken earlier still points
            // to the old one.
            isPlaying = new int[4];
        }

        public Character Character(PlayerIndex playerIndex)
        {
            return characterList[(int)playerIndex];
        }

        /// <summary>
        /// Returns every playing character whose team code differs from the given player's. If that
        /// player's slot is not playing (code 0), every playing character is returned.
        /// </summary>
        public List<Character> EnemyCharacters(PlayerIndex playerIndex)
        {
            List<Character> characterReturnList = new List<Character>();
            foreach (Character character in EveryCharacter)
            {
                if (isPlaying[(int)character.PlayerNumber] != isPlaying[(int)Character(playerIndex).PlayerNumber])
                    characterReturnList.Add(character);
            }

            return characterReturnList;
        }

        /// <summary>
        /// Team code 1 to 4 picks a colour; a slot that is not playing gets white.
        /// </summary>
        public Color GetTeamColor(PlayerIndex playerIndex)
        {
            switch (isPlaying[(int)playerIndex])
            {
                case 1:
                    return Color.LightBlue;
                case 2:
                    return Color.Pink;
                case 3:
                    return Color.LightGreen;
                case 4:
                    return Color.Yellow;
                default:
                    return Color.White;
            }
        }

        /// <summary>
        /// Includes the given player itself when it is playing, since its own team code matches.
        /// </summary>
        public List<Character> FriendlyCharacters(PlayerIndex playerIndex)
        {
            List<Character> characterReturnList = new List<Character>();
            foreach (Character character in EveryCharacter)
            {
                if (isPlaying[(int)character.PlayerNumber] == isPlaying[(int)Character(playerIndex).PlayerNumber])
                    characterReturnList.Add(character);
            }

            return characterReturnList;
        }
    }
}
