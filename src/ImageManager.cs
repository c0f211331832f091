/*
 * Loads effect, menu, projectile and weapon textures once in Initialize into four lists, then
 * returns them by enum value. Character sprite sheets are instead loaded through the content
 * manager on each GetJobImage call. Initialize must run before any of the four getters, because
 * the lists start empty and an index outside them throws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace GrandClassMelee
{
    public class ImageManager : DrawableGameComponent
    {
        /// <summary>
        /// Each list holds one texture per enum value, in enum order, so position i matches that
        /// value cast to int.
        /// </summary>
        List<Texture2D> effectList, menuList, projectileList, weaponList;

        public ImageManager(Game game)
            : base(game)
        {
            effectList = new List<Texture2D>();
            menuList = new List<Texture2D>();
            projectileList = new List<Texture2D>();
            weaponList = new List<Texture2D>();
        }

        public override void Initialize()
        {
            var Content = Game.Content;

            // Counting up to the Count member loads every value below it. The asset name is the
            // folder plus the value's name.
            for (int i = 0; i < (int)EffectTexture.Count; i++)
                effectList.Add(Content.Load<Texture2D>("Images/Effects/" + (EffectTexture)i));
            for (int i = 0; i < (int)MenuTexture.Count; i++)
                menuList.Add(Content.Load<Texture2D>("Images/Menu/" + (MenuTexture)i));
            for (int i = 0; i < (int)ProjectileTexture.Count; i++)
                projectileList.Add(Content.Load<Texture2D>("Images/Projectiles/" + (ProjectileTexture)i));
            for (int i = 0; i < (int)Weapon.Count; i++)
                weaponList.Add(Content.Load<Texture2D>("Images/Weapons/" + (Weapon)i));
            base.Initialize();
        }

        public Texture2D GetMenuTexture(MenuTexture menuTexture)
        {
            return menuList.ElementAt<Texture2D>((int)menuTexture);
        }

        public Texture2D GetProjectileTexture(ProjectileTexture projectileTexture)
        {
            return projectileList.ElementAt<Texture2D>((int)projectileTexture);
        }

        public Texture2D GetEffectTexture(EffectTexture effectTexture)
        {
            return effectList.ElementAt<Texture2D>((int)effectTexture);
        }

        public Texture2D GetWeaponTexture(Weapon weaponTexture)
        {
            return weaponList.ElementAt<Texture2D>((int)weaponTexture);
        }

        /// <summary>
        /// The asset name is the job's name followed by SpriteSheet.
        /// </summary>
        public Texture2D GetJobImage(Jobs job)
        {
            return Game.Content.Load<Texture2D>("Images/Characters/" + job.ToString() + "SpriteSheet");
        }

    }
}
