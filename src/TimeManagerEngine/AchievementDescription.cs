/*
 * Shows a localized achievement tooltip next to a chosen achievement element and hides it again.
 * Show reads the title and body keys for the element's type, localizes and commits both labels,
 * moves the tooltip, then turns the panel on.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class AchievementDescription : wqLocalSingletonBehaviour<AchievementDescription>
	{
        private const float ACHIEVEMENT_DESCRIPTION_Y_OFFSET = 180f;
        public tk2dTextMesh titleLabel;
        public tk2dTextMesh bodyLabel;
        public GameObject panel;

        private Vector3 targetPos = Vector3.zero;

        private string strTitle = "";
        private string strBody = "";

        public void Show(AchievementElement targetObj, float offsetDirection)
        {
            GameConsts.GetTrophieStrings(targetObj.type, out strTitle, out strBody);
            titleLabel.text = LocalizationManager.GetLocalizedString(strTitle);
            titleLabel.Commit();
            bodyLabel.text = LocalizationManager.GetLocalizedString(strBody);
            bodyLabel.Commit();
            
            // The tooltip takes the target's x and y but keeps its own z, and is shifted
            // vertically by offsetDirection times 180; for example, -1 places it 180 units below
            // the target.
            targetPos = targetObj.transform.position;
            targetPos.z = transform.position.z;
            targetPos.y += offsetDirection * ACHIEVEMENT_DESCRIPTION_Y_OFFSET;
            transform.position = targetPos;

            panel.SetActive(true);
        }

        public void Hide()
        {
            panel.SetActive(false);
        }
	}
}
