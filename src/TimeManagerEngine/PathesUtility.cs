/*
 * Shows the obstacle-blocked routes to an object: it asks the game logic which workers the
 * object's available action needs, then passes PathesHighlighter only the routes that contain an
 * obstacle.
 */
namespace TimeManagerEngine
{
	using System.Collections.Generic;

	public class PathesUtility : wqLocalSingletonBehaviour<PathesUtility>
	{
		/// <summary>
		/// Выводит пути к объекту
		/// </summary>
		/// <param name="obj">Объект к которому необходимо найти путь</param>
		public void HighlightPathesForObject(BaseObject obj)
		{
			// A null object or a disabled uiItem clears any current highlight, because
			// HighlightPathes resets before it returns on null.
			if ((obj == null) || (!obj.uiItem.enabled))
			{
				PathesHighlighter.I.HighlightPathes(null);
				return;
			}

			var actionType = GameLogicManager.I.GetAvailableAction(obj, false);
			var resources = GameLogicManager.I.GetWorkersAmountForAction(obj, actionType);
			
			// An empty result still clears the previous highlight and draws nothing.
			List<PathInfo> paths = ObjectsManager.I.GetPathesToPerformAction(obj, resources.WorkersTypes, true).Keys.Where(a=>a.ContainsObstacle).ToList();

			PathesHighlighter.I.HighlightPathes(paths);
		}
	}
}
