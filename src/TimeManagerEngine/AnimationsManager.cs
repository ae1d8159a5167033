/*
 * On Awake, turns on the entry of anim that matches the current world number. World 1 turns on
 * anim[0], and so on up to world 5, which turns on anim[4]; any other value turns on nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine {
	public class AnimationsManager : MonoBehaviour {
		public List<GameObject> anim;

		private void Awake() {
			switch(WorldUtils.ActualWorld) {
				case 1:
					this.anim[0].SetActive(true);
					break;

				case 2:
					this.anim[1].SetActive(true);
					break;

				case 3:
					this.anim[2].SetActive(true);
					break;

				case 4:
					this.anim[3].SetActive(true);
					break;

				case 5:
					this.anim[4].SetActive(true);
					break;
					}
			}
		}
}
