using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
	public class CopyrightText : MonoBehaviour
	{
		#region Fields

		public tk2dTextMesh copyrightText;

        public UnityEngine.UI.Text m_CopyrightText;

		#endregion Fields

		#region Methods

		void Start()
        {
            if (copyrightText != null)
            {
                copyrightText.text = elrorel.wqGlobalSingletonBehaviour<ProjectSettings>.I.copyright;
                // Commit pushes the new text into the rendered tk2d mesh.
                copyrightText.Commit();
            }
            else
            {
                // This lookup replaces any Inspector-assigned value; with no Text component,
                // nothing is shown.
                m_CopyrightText = GetComponent<UnityEngine.UI.Text>();
                if (m_CopyrightText != null)
                {
                    m_CopyrightText.text = elrorel.wqGlobalSingletonBehaviour<ProjectSettings>.I.copyright;
                }
            }

        }
		#endregion Methods
	}
}
