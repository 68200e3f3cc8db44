using UnityEngine;

namespace TELVEREN.Game
{
    public static class SpriteList
    {
        /// <summary>
        /// The path is relative to a Resources folder and has no extension; null when there is no
        /// such sprite.
        /// </summary>
        public static Sprite GetSprite(string path)
        {
            return Resources.Load(path, typeof(Sprite)) as Sprite;
        }
    }
}
