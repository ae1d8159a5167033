using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// Класс для подсвечивания активности пути на карте
	/// </summary>
	public class PathesHighlighter : wqLocalSingletonBehaviour<PathesHighlighter>
	{
		public GameObject prefab_PathPoint;

		public float highlightTime = 2;
		public float obstacleBlinkTimes = 3;

		public Color obstacleBlinkColor = Color.red;

		List<tk2dSprite> pathPoints = new List<tk2dSprite>();
		List<Object> curObstacles = new List<Object>();
		List<Color> curObstacles_startColor = new List<Color>();
		System.Collections.IEnumerator highlightingCoroutine;
		float curHighlightTime;

		/// <summary>
		/// Показать активные пути на карте
		/// </summary>
		/// <param name="pathes">список путей (в том числе невалидных)</param>
		public void HighlightPathes(List<PathInfo> pathes)
		{
			Reset();

			if (pathes == null)
			{
				return;
			}

			foreach (var aPath in pathes)
			{
				HighlightPath(aPath);
			}
		}

		/// <summary>
		/// Убрать подсветку путей
		/// </summary>
		public void Reset()
		{
			if (highlightingCoroutine != null)
			{
				StopCoroutine(highlightingCoroutine);
				highlightingCoroutine = null;
			}

			pathPoints.Do(a => {
				a.scale = Vector3.one;
				a.gameObject.SetActive(false);
			});

			for (int i = 0; i < curObstacles.Count; i++) {
				if (curObstacles [i] is Renderer) {
					((Renderer)curObstacles [i]).material.color = curObstacles_startColor [i];
					continue;
				} 
				((tk2dBaseSprite)curObstacles [i]).color = curObstacles_startColor [i];
			}

			curObstacles.Clear();
			curObstacles_startColor.Clear();
		}

		/// <summary>
		/// Подсветить выбранный путь
		/// </summary>
		/// <param name="aPath">подсвечиваемый путь</param>
		public void HighlightPath(PathInfo aPath)
		{
			PathInfo path = new PathInfo(aPath);

			//Извлекаем рабочую точку
			WorkPoint workPoint = null;

			BaseMapObject obj = path[path.Count - 1].PointObjects.FirstOrDefault(a => a is BaseMapObject) as BaseMapObject;

			if (path.Count == 1)
			{
				//Если путь состоит только из одной точки то извлекаем ближайшую свободную рабочую точку
				workPoint = obj.GetClosestFreeWorkPoint(path[0].PointPosition);
			}
			else
			{
				//Если путь состоит из нескольких точек, то убираем из пути последнюю точку и извлекаем из нее
				//ближайшую свободную рабочую точку
				workPoint = obj.GetClosestFreeWorkPoint(path[path.Count - 2].PointPosition);

				path.RemoveAt(path.Count - 1);
			}

			var lastPointPath = new PathPoint ();
			var lastPosition = workPoint.visualPoint.position;
			lastPosition.z = path [0].PointPosition.z;

			lastPointPath.PointPosition = lastPosition;
			path.Add(lastPointPath);

			for (int i = 0; i < path.Count - 1; i++)
			{
				//Получаем начало отрезка, а так же его конец
				Vector3 beginPoint = path[i].PointPosition;
				Vector3 endPoint = path[i + 1].PointPosition;

				if (path[i].IsObstaclePoint)
				{
					BaseObject baseObject = path[i].PointObjects.FirstOrDefault(
						a =>
						(a.IsObstacle || a.IsResource || a.IsObst_Bees) || 
						((a is Portal) && !((Portal)a).Activated) || 
						((a is Cableway) && !((Cableway)a).isRestore));
					
					if (baseObject != null) {
						if (baseObject.IsSleepyhead) {
							var sleepyHead = (Sleepyhead)baseObject;
							curObstacles.Add(sleepyHead.renderer_pathBlocker);
							curObstacles_startColor.Add (sleepyHead.renderer_pathBlocker.material.color);
						} else if (baseObject.IsFern) {
							var fern = (Obstacle)baseObject;
							curObstacles.Add(fern.renderer_pathBlocker);
							curObstacles_startColor.Add(fern.renderer_pathBlocker.material.color);
						} else {
							try{
								curObstacles_startColor.Add(baseObject.spriteObject.color);
								curObstacles.Add(baseObject.spriteObject);
							}catch(System.Exception){}
						}
					}
				}

				//Получаем точное число спрайтов которые необходимо расположить на отрезке
				int pointsCount = Mathf.RoundToInt(Vector3.Distance(beginPoint, endPoint) / PathInfo.HEX_SIZE);

				if (pointsCount == 0)
				{
					pointsCount = 1;
				}

				//Вычисляем дистанцию между спрайтами
				Vector3 dist = (endPoint - beginPoint) / pointsCount;

				for (int j = 0; j < pointsCount; j++)
				{
					//Получаем текущую точку на отрезке
					Vector3 curPointOnSector = beginPoint + dist * j;

					//Пытаемся получить выключенный объект спрайта для показа
					var pathPoint = pathPoints.FirstOrDefault(a => !a.gameObject.activeSelf);

					if (pathPoint == null)
					{
						//Если выключенных объектов нет, то создаем новый и сохраняем в пуле для последующего использования
						pathPoint = Object.Instantiate(prefab_PathPoint).GetComponent<tk2dSprite>();
						pathPoint.transform.parent = transform;
						pathPoints.Add(pathPoint);
					}

					if (curObstacles.Count > 0) {
						pathPoint.SetSprite (pathPoint.CurrentSprite.name.Replace("green", "red"));
					} else {
						pathPoint.SetSprite (pathPoint.CurrentSprite.name.Replace("red", "green"));
					}

					//Сперва включаем точку
					pathPoint.gameObject.SetActive(true);
					//Затем устанавливаем позицию точки
					pathPoint.transform.position = new Vector3(curPointOnSector.x, curPointOnSector.y, transform.position.z);

				}
			}
			if (highlightingCoroutine != null)
				StopCoroutine(highlightingCoroutine);
			highlightingCoroutine = animateHighlight();
			StartCoroutine(highlightingCoroutine);
		}

		System.Collections.IEnumerator animateHighlight()
		{
			curHighlightTime = 0f;
			float blinkDelta = 1f / obstacleBlinkTimes / 2f;

			var sleepyHeadBlinkColor = obstacleBlinkColor;
			sleepyHeadBlinkColor.a = Mathf.Min (sleepyHeadBlinkColor.a, 0.5f);

			while(curHighlightTime < highlightTime)
			{
				curHighlightTime += AppTimer.I.gameDTime;

				float curAlpha = curHighlightTime / highlightTime;

				var curScale = Vector3.one * (1-curAlpha);

				pathPoints.Where(a=>a.gameObject.activeSelf).Do(a => {
					a.scale = curScale;
				});

				var obstacleAlpha = Mathf.PingPong(curAlpha, blinkDelta) / blinkDelta;

				for (int i = 0; i < curObstacles.Count; i++) {
					if (curObstacles [i] is Renderer) {
						((Renderer)curObstacles [i]).material.color = Color.Lerp (curObstacles_startColor [i], sleepyHeadBlinkColor, obstacleAlpha);
						continue;
					} 
					((tk2dBaseSprite)curObstacles [i]).color = Color.Lerp(curObstacles_startColor [i], obstacleBlinkColor, obstacleAlpha);
				}

				yield return true;
			}

			Reset ();
		}
	}
}
