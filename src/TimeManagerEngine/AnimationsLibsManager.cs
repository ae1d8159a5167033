/*
 * Supplies a tk2d sprite animation library for an object: waterlilies get the serialized library,
 * every other object gets null.
 */
namespace TimeManagerEngine
{
	public class AnimationsLibsManager : wqGlobalSingletonBehaviour<AnimationsLibsManager>
	{
		[UnityEngine.SerializeField]
		tk2dSpriteAnimation waterlilySpriteAnimation;

		public tk2dSpriteAnimation GetSpriteAnimationForObj (BaseObject obj)
		{
			if (obj.IsWaterlily) {
				return waterlilySpriteAnimation;
			}

			return null;
		}
	}

}
