/*
 * Loading window that plays the "Show" animation clip when it starts showing and switches to the
 * "Hide" clip once showing has finished.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	
	public class LoadingPanel : wqWindowCustomClip
	{
		Animation m_Animation;

		bool m_Show;
		bool m_Hide;
		

		protected override void OnStartShow()
		{
			m_Animation.Play("Show");
		}
		
		protected override void OnFinishShow()
		{
			m_Animation.Play("Hide");
		}
	}
}
