/*
 * Keeps a row of task labels in sync with TaskManager and lays them out left to right, wrapping at
 * a width limit. UpdateTasks runs on every task or step change: each active task shows its name
 * plus a progress count, and each task that reaches zero remaining starts a sweep effect. When
 * every sweep has ended, the task is marked finished and its text is cleared. UpdateTasks then
 * runs again, hiding finished tasks and laying out the rest. The tasks, tasksIcons, tasksEndEffect
 * and internal flag arrays are indexed in parallel with TaskManager's task arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine {
    public class TasksPanel : MonoBehaviour {
        public tk2dSpriteCollectionData taskIconsAtlas;
        public tk2dTextMesh[] tasks;
        public tk2dBaseSprite[] tasksIcons;
        public ParticleSystem[] tasksEndEffect;
        public Transform taskPanel;

        /// <summary>
        /// Local position of the first task; later tasks are placed relative to the one before
        /// them.
        /// </summary>
        Vector3 startTaskPos = new Vector3(-820f, 100f, 0f);
        Vector3 currTaskPos = Vector3.zero;
        GameObject[] tasksParent;

        bool[] isTaskAnimate;
        bool[] isTaskFinished;

        float offCol = 50f, offRow = -35f;
        float maxPosX = 1200f;

        Bounds textBoundsPrev, textBoundsCurr;

        int taskTotalAmount;
        int i;

        bool isUpdateTaskPanel = false;

        void Start() {
            TaskManager.Instance.event_taskChanged += UpdateTasks;
            TaskManager.Instance.event_stepChanged += UpdateTasks;

            // The flag arrays are sized from the tasks array, so TaskManager must not report more
            // tasks than there are labels.
            tasksParent = new GameObject[tasks.Length];
            isTaskFinished = new bool[tasks.Length];
            isTaskAnimate = new bool[tasks.Length];

            for (i = 0; i < tasks.Length; i++) {
                tasksParent[i] = tasks[i].transform.parent.gameObject;
                isTaskFinished[i] = false;
                isTaskAnimate[i] = false;
            }
        }

        void UpdateTasks() {
            // Tasks are handled in index order because each position is derived from the previous
            // task's final position and text.
            for (i = 0; i < TaskManager.Instance.taskType.Length; i++) {
                if (!isTaskFinished[i] && TaskManager.Instance.taskType[i] != (int)TaskType.NONE)
                {
                    // This is the remaining amount, floored at zero. For example, an amount of 10
                    // with 7 already collected shows "(3)" in the default branch.
                    taskTotalAmount = Mathf.Max(0, TaskManager.Instance.taskAmount[i] - TaskManager.Instance.taskHaveAmount[i]);
                    #region task have amount string
                    if (taskTotalAmount > 0) {
                        // Upgrade-style tasks show a current/highest pair from a dedicated
                        // TaskManager counter instead of the remaining amount.
                        if (TaskManager.Instance.taskType[i] == (int)TaskType.grade_big_portal || TaskManager.Instance.taskType[i] == (int)TaskType.grade_grandma_house 
                            || TaskManager.Instance.taskType[i] == (int)TaskType.grade_mushroom_house|| TaskManager.Instance.taskType[i] == (int)TaskType.grade_final_house 
                            || TaskManager.Instance.taskType[i] == (int)TaskType.grade_final_statue)
                        {
                            tasks[i].text = LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i])) 
                                + "(" + TaskManager.Instance.CurrentStep + "/" + TaskManager.Instance.HighestStep + ")";
                        }
                        else if(TaskManager.Instance.taskType[i] == (int)TaskType.grade_snow)
                        {
                            tasks[i].text = LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i]))
                                + "(" + TaskManager.Instance.currentSnow + "/" + TaskManager.Instance.HighestStep + ")";
                        }
                        else if (TaskManager.Instance.taskType[i] == (int)TaskType.build_devocote01 || TaskManager.Instance.taskType[i] == (int)TaskType.build_devocote02 || TaskManager.Instance.taskType[i] == (int)TaskType.build_devocote03)
                        {
                            tasks[i].text = LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i]))
                                + "(" + TaskManager.Instance.currentDevocote + "/" + TaskManager.Instance.highestDevocote + ")";
                        }
                        
                        else if (TaskManager.Instance.taskType[i] == (int)TaskType.grade_swan)
                        {
                            tasks[i].text = LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i]))
                                + "(" + TaskManager.Instance.currentSwan + "/" + TaskManager.Instance.highestSwan + ")";
                        }
                        else if (TaskManager.Instance.taskType[i] == (int)TaskType.grade_shop)
                        {
                            tasks[i].text = LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i]))
                                + "(" + TaskManager.Instance.currentShop + "/" + TaskManager.Instance.highestShop + ")";
                        }
                        else {
                            tasks[i].text = LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i])) + "(" + taskTotalAmount.ToString() + ")";
                        }
                    }
                    #endregion
                    #region task completed
                    else if(!isTaskAnimate[i]) {
                        // The task is completed: the icon, the grey colour and the prefixed text
                        // mark it as done before the sweep animation starts.
                        tasksIcons[i].SetSprite(taskIconsAtlas, "gamescreen_icon_quest_on");

                        tasks[i].GetComponent<tk2dTextMesh>().color = new Color(142f / 255f, 153f / 255f, 146f / 255f);
                        tasks[i].text = "^c440F" + LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i]));
                        // Zeroing the stored amount keeps the remaining value at zero on later
                        // updates. Together with isTaskAnimate, this means the completion branch
                        // runs only once per task.
                        TaskManager.I.taskAmount[i] = 0;
                        isTaskAnimate[i] = true;
                        StartCoroutine(IE_AnimTaskEnd(i));
                        AudioManager.Instance.PlaySound(AudioClipId.sound_task_completed, 0f, 1f);
                    }
                    #endregion
                    // Commit applies the new text before layout, because UpdateTaskPosition
                    // measures the text.
                    tasks[i].Commit();
                    UpdateTaskPosition(i);
                }
                else {
                    // Finished or empty slots are hidden. The next task then skips the column gap
                    // after them in UpdateTaskPosition.
                    tasksParent[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Each task after the first starts where the previous one ends: previous x plus the
        /// previous text width, plus 50 if the previous task is visible. For example, a previous
        /// task at -820 that is 400 wide puts this one at -370. If the new text would pass x =
        /// 1200, the task wraps back to -820 and moves 35 units down.
        /// </summary>
        void UpdateTaskPosition(int index) {
            if (index == 0) {
                tasksParent[index].transform.localPosition = startTaskPos;
            }
            else {
                textBoundsPrev = tasks[index - 1].GetEstimatedMeshBoundsForString(tasks[index - 1].text);
                textBoundsCurr = tasks[index].GetEstimatedMeshBoundsForString(tasks[index].text);

                currTaskPos = tasksParent[index - 1].transform.localPosition;
                currTaskPos.x += textBoundsPrev.size.x;

                if (tasksParent[index - 1].activeSelf) {
                    currTaskPos.x += offCol;
                }

                if (currTaskPos.x + textBoundsCurr.size.x > maxPosX) {
                    // On the first wrap only, the whole panel moves up by 14 units to make room
                    // for the extra row.
                    if (!isUpdateTaskPanel) {
                        taskPanel.position -= new Vector3 {y= -14};
                        isUpdateTaskPanel = true;
                    }
                    currTaskPos.x = startTaskPos.x;
                    currTaskPos.y += offRow;
                }

                tasksParent[index].transform.localPosition = currTaskPos;
            }
        }

        IEnumerator IE_AnimTaskEnd(int index) {
            // The effect starts at the label's left edge and its target is the right end of the
            // measured text. It keeps its own z value.
            Bounds textBounds = tasks[index].GetEstimatedMeshBoundsForString(tasks[index].text);

            Vector3 startEffectPos = tasks[index].transform.localPosition;
            Vector3 endEffectPos = startEffectPos;
            endEffectPos.x += textBounds.size.x;
            Vector3 effectPos = startEffectPos;
            effectPos.z = tasksEndEffect[index].transform.localPosition.z;

            float moveEffectSpeed = 300f;
            float dir = 1f;

            tasksEndEffect[index].gameObject.SetActive(true);
            tasksEndEffect[index].Play();

            // The effect moves at 300 units per second of GUI time. It bounces at the right end,
            // and on its return to the start it is told to stop; the loop runs until the particle
            // system no longer reports playing.
            while (tasksEndEffect[index].isPlaying) {
                effectPos.x += dir * moveEffectSpeed * AppTimer.Instance.guiDTime;

                if (dir > 0f && effectPos.x > endEffectPos.x) {
                    effectPos.x = endEffectPos.x;
                    dir *= -1f;
                }
                else if (dir < 0f && effectPos.x < startEffectPos.x) {
                    effectPos.x = startEffectPos.x;
                    dir *= -1f;

                    tasksEndEffect[index].Stop();
                }

                tasksEndEffect[index].transform.localPosition = effectPos;

                yield return 0;
            }
            // The task is now finished, so later UpdateTasks calls hide its slot instead of
            // touching it again.
            isTaskFinished[index] = true;
            isTaskAnimate[index] = false;

            tasks[index].text = "";
            tasks[index].Commit();

            // Layout is refreshed only after the last running sweep ends, so labels don't shift
            // under an effect that is still moving.
            bool prevCompleted = true;
            foreach (bool i in isTaskAnimate)
                if (i) {
                    prevCompleted = false;
                    break;
                }

            if (prevCompleted)
                UpdateTasks();
        }
    }
}
