/*
 * Moves a map object along a route of path points frame by frame and controls its model's facing,
 * animation speed and visibility. GetPathToPoint gets a route from PathGraph and puts a point with
 * PointID -1 at the object's current position in front of it. StartRunToObject runs RunToObject as
 * the object's single tracked coroutine and stops any earlier run first. RunToObject steps from
 * point to point, handles portal, cableway and fern points, and ends by calling the callback. The
 * flags isRunPaused and isRunContinued are shared with SetPause, ContinueRunAnimation and
 * CheckObstacleRemoved, which hold the loop, release it or make it replay the run animation.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
  public class BaseMoveableObject : BaseObject
  {
    /// <summary>
    /// Its z of 200 is added to every target position in RunToObject and is forced onto the point
    /// in LookAt, so moving objects travel on this depth.
    /// </summary>
    public static readonly Vector3 WorkersLayer = new Vector3(0.0f, 0.0f, 200f);
    protected static readonly float RunSpeed = 500f;
    protected static readonly float DefaultAnimatorSpeed = 1.75f;
    protected PathInfo curPath = new PathInfo();
    [Header("BaseMoveableObject Fields")]
    public Transform modelTransfrom;
    public GameObject modelShadow;
    public Animator animator;
    public float extraAngle;
    public bool isAristocrat;
    public bool isSlower;
    private Vector3 modelStartScale = Vector3.one;
    public int id;
    protected IEnumerator curRunCoroutine;
    [HideInInspector]
    public BaseObject target;
    protected bool isRunPaused;
    protected bool isRunContinued;

    /// <summary>
    /// Speed in units per game second, applied to a normalized direction. For example, a slower
    /// Unit with MovementSpeedCoeff 1.2 moves 500 * 0.5 * 1.2 = 300, a Gremlin moves 50 whatever
    /// the boosts, and a Chest or any other type moves 500.
    /// </summary>
    protected float curRunSpeed
    {
      get
      {
        if (this.isSlower && this is Unit)
          return BaseMoveableObject.RunSpeed * 0.5f * BoostsManager.I.MovementSpeedCoeff;
        if (this is Unit)
          return BaseMoveableObject.RunSpeed * BoostsManager.I.MovementSpeedCoeff;
        if (this is Chest)
          return BaseMoveableObject.RunSpeed;
        if (this is Gremlin)
          return BaseMoveableObject.RunSpeed * 0.1f;
        return BaseMoveableObject.RunSpeed;
      }
    }

    protected virtual PathInfo GetPathToObject(BaseObject obj)
    {
      return this.GetPathToPoint(obj.ObjectPathPoint);
    }

    /// <summary>
    /// The point added at the front has PointID -1 and uses the object's own x and y with the z of
    /// the first computed point, so the first leg of a run starts where the object stands. Indexing
    /// path[0] needs the computed path to hold at least one point.
    /// </summary>
    protected virtual PathInfo GetPathToPoint(PathPoint point)
    {
      PathInfo path = PathGraph.I.CalculatePath(this.ObjectPathPoint, point, false);
      PathPoint pp = new PathPoint();
      pp.PointID = -1;
      Vector3 position = new Vector3(this.transform.position.x, this.transform.position.y, path[0].PointPosition.z);
      pp.PointPosition = position;
      path.Insert(0, pp);
      return path;
    }

    private void OnGUI()
    {
    }

    /// <summary>
    /// Only one run is active per object. The previous coroutine is stopped before the new one is
    /// stored, so its callback never fires. CheckObstacleRemoved compares against curRunCoroutine
    /// to tell whether its run has been replaced.
    /// </summary>
    protected void StartRunToObject(Action callback, PathInfo path, BaseObject obj)
    {
      if (this.curRunCoroutine != null)
      {
        this.StopCoroutine(this.curRunCoroutine);
        this.curRunCoroutine = null;
      }

      this.curRunCoroutine = this.RunToObject(callback, path, obj);
      this.StartCoroutine(this.curRunCoroutine);
    }

    protected IEnumerator RunToObject(Action callback, PathInfo path, BaseObject obj)
    {
      Vector3 direction = Vector3.zero;
      Vector3 endPos = Vector3.zero;
      Vector3 nextPos = Vector3.zero;
      bool isNextPnt = true;
      this.PlayAnimation(ActionType.Act_None, null);
      path = new PathInfo(path);
      // The loop only ends on exact equality with endPos. The branch that handles an empty path
      // guarantees this by snapping to endPos and breaking.
      endPos = path[path.Count - 1].PointPosition + BaseMoveableObject.WorkersLayer;
      // A start point with PointID -1 is dropped without ever becoming the object's
      // ObjectPathPoint.
      if (path[0].PointID != -1)
        this.ObjectPathPoint = path[0];
      path.RemoveAt(0);
      while (this.transform.position != endPos)
      {
        yield return new WaitForEndOfFrame();
        // While paused, the object waits here each frame without moving. SetPause(false) or
        // CheckObstacleRemoved clears the flag.
        while (this.isRunPaused)
          yield return new WaitForEndOfFrame();
        // isRunContinued stays set until the run finishes, so the default animation is replayed on
        // every frame until then.
        if (this.isRunContinued)
          this.PlayAnimation(ActionType.Act_None, null);
        if (isNextPnt)
        {
          isNextPnt = false;
          if (path.Count > 0)
          {
            // The object is entering a portal when the next point is an activated portal point and
            // the point after it is not. The portal then handles the object and that entry point
            // is skipped. Cableways below follow the same pattern.
            if (path.Count > 1 && path[0].IsActivatedPortalPoint && !path[1].IsActivatedPortalPoint)
            {
              Portal portal = path[0].PointObjects.FirstOrDefault(x => x.IsPortal) as Portal;
              if (portal != null)
              {
                portal.HandleMoveableObjectEnteredOtherPortal(this);
                path.RemoveAt(0);
              }
            }
            if (path.Count > 1 && path[0].IsRepairedCablewayPoint && !path[1].IsRepairedCablewayPoint)
            {
              Cableway cableway = path[0].PointObjects.FirstOrDefault(x => x.IsCableway) as Cableway;
              if (cableway != null)
              {
                cableway.HandleMoveableObjectEnteredOtherPortal(this);
                path.RemoveAt(0);
              }
            }
            // For an unopened fern, a Fireman opens it and keeps going. Any other object switches
            // to idle, sets isRunPaused and waits inside CheckObstacleRemoved until the fern is
            // opened.
            if (path[0].IsObstaclePoint)
            {
              Obstacle item = path[0].PointObjects.Find(obstacle => obstacle.ObjectType == ObjectType.Obst_Fern01) as Obstacle;
              if (item && !item.IsOpened)
              {
                if (this is Fireman)
                {
                  item.FernOpened();
                }
                else
                {
                  this.PlayAnimation(ActionType.Act_None, "idle");
                  this.isRunPaused = true;
                  yield return this.StartCoroutine(this.CheckObstacleRemoved(item, this.curRunCoroutine));
                }
              }
            }
            nextPos = path[0].PointPosition + BaseMoveableObject.WorkersLayer;
            direction = nextPos - this.transform.position;
            if (path[0].PointID != -1)
              this.ObjectPathPoint = path[0];
            direction.Normalize();
            path.RemoveAt(0);
            // The facing angle is measured from +y and made negative when moving left. Moving
            // right gives 90, moving left gives -90 and moving down gives 180, then extraAngle is
            // added.
            float angle = Mathf.Acos(Vector3.Dot(direction, Vector3.up)) * Mathf.Rad2Deg;
            if (direction.x < 0.0f)
              angle *= -1f;
            this.modelTransfrom.localEulerAngles = new Vector3(0.0f, angle + this.extraAngle, 0.0f);
          }
          else
          {
            // When no points remain, the object snaps exactly to the end, turns toward the target
            // if there is one, and leaves the loop.
            this.SetPosition(endPos);
            if (obj != null)
              this.LookAt(obj.transform.position);
            break;
          }
        }
        // The step scales with gameDTime, so a zero game time step freezes the object in place.
        this.SetPosition(this.transform.position + direction * this.curRunSpeed * AppTimer.I.gameDTime);
        // The point counts as reached once the position has passed nextPos along any axis the
        // direction moves on, or when the leg has no x or y component. This sets isNextPnt so the
        // next frame picks the next point. Overshoot is only corrected at the final point.
        bool condition1 = direction.x > 0.0f && this.transform.position.x > nextPos.x;
        bool condition2 = direction.x < 0.0f && this.transform.position.x < nextPos.x;
        bool condition3 = direction.y > 0.0f && this.transform.position.y > nextPos.y;
        bool condition4 = direction.y < 0.0f && this.transform.position.y < nextPos.y;
        bool condition5 = Mathf.Approximately(direction.x, 0.0f) && Mathf.Approximately(direction.y, 0.0f);
        if (condition1 || condition2 || (condition3 || condition4) || condition5)
          isNextPnt = true;
      }

      if (callback != null)
        callback();
      // After the callback, the object takes over the target's path point, but only when that
      // point is real (PointID not -1).
      if (obj != null && obj.ObjectPathPoint.PointID != -1)
        this.ObjectPathPoint = obj.ObjectPathPoint;
      this.isRunContinued = false;
    }

    /// <summary>
    /// Waits while the obstacle is closed and this run is still the current one. If the run was
    /// replaced, it still clears the pause and plays the default animation.
    /// </summary>
    private IEnumerator CheckObstacleRemoved(Obstacle targetObstacle, IEnumerator run)
    {
      while (!targetObstacle.IsOpened && run == this.curRunCoroutine)
        yield return null;
      this.isRunPaused = false;
      this.PlayAnimation(ActionType.Act_None, null);
    }

    protected void LookAt(Vector3 pos)
    {
      pos.z = BaseMoveableObject.WorkersLayer.z;
      Vector3 dir = pos - this.transform.position;
      dir.Normalize();
      float angle = Mathf.Acos(Vector3.Dot(dir, Vector3.up)) * Mathf.Rad2Deg;
      if (dir.x < 0.0f)
        angle *= -1f;
      this.modelTransfrom.localEulerAngles = new Vector3(0.0f, angle + this.extraAngle, 0.0f);
    }

    protected virtual void SetPosition(Vector3 pos)
    {
      this.transform.position = pos;
    }

    /// <summary>
    /// Subclasses clear objects through ResetAnimationRelatedObjects and map the action to a state
    /// name through GetAnimationNameAndEnableObjects. The speed is looked up by that state's "Base
    /// Layer." hash before the state plays, and the sound hook gets the final name even when there
    /// is no animator.
    /// </summary>
    protected virtual void PlayAnimation(ActionType action, string animName = null)
    {
      this.ResetAnimationRelatedObjects();
      animName = this.GetAnimationNameAndEnableObjects(action, animName);
      if (this.animator != null)
      {
        this.animator.speed = this.GetAnimationSpeed(animName);
        this.animator.Play(animName);
      }

      this.CallSoundAccordingToAnimation(animName);
    }

    protected virtual void CallSoundAccordingToAnimation(string animName)
    {
    }

    public float GetAnimationSpeed(string animName)
    {
      // Builds the same full-path hash that AnimatorStateInfo.fullPathHash reports, so both
      // overloads meet in the int version.
      return this.GetAnimationSpeed(Animator.StringToHash("Base Layer." + animName));
    }

    public float GetAnimationSpeed(AnimatorStateInfo anim)
    {
      return this.GetAnimationSpeed(anim.fullPathHash);
    }

    /// <summary>
    /// For Units, Run scales with MovementSpeedCoeff, idle stays at 1.75, and every other state
    /// scales with WorkSpeedCoeff. For example, a WorkSpeedCoeff of 2 gives 3.5. Non-units always
    /// get 1.75.
    /// </summary>
    public virtual float GetAnimationSpeed(int animNameHash)
    {
      if (this is Unit)
      {
        if (animNameHash == Animator.StringToHash("Base Layer.Run"))
          return BaseMoveableObject.DefaultAnimatorSpeed * BoostsManager.I.MovementSpeedCoeff;
        if (animNameHash == Animator.StringToHash("Base Layer.idle"))
          return BaseMoveableObject.DefaultAnimatorSpeed;
        return BaseMoveableObject.DefaultAnimatorSpeed * BoostsManager.I.WorkSpeedCoeff;
      }
      return BaseMoveableObject.DefaultAnimatorSpeed;
    }

    protected virtual void ResetAnimationRelatedObjects()
    {
    }

    /// <summary>
    /// With no name given this returns "Run", so PlayAnimation(Act_None, null) plays the run state.
    /// </summary>
    protected virtual string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
    {
      if (!string.IsNullOrEmpty(animName))
        return animName;
      return "Run";
    }

    protected virtual void Start()
    {
      // Stores the authored scale so SetVisibleCharacterModel can restore it after hiding the
      // model at scale zero.
      this.modelStartScale = this.modelTransfrom.localScale;
      this.isRunPaused = false;
    }

    public void SetVisibleCharacterModel(bool val)
    {
      // The model is hidden by scaling it to zero rather than deactivating it, and the shadow is
      // switched with it.
      this.modelTransfrom.transform.localScale = val ? this.modelStartScale : Vector3.zero;
      this.modelShadow.SetActive(val);
    }

    public void SetPause(bool pause)
    {
      this.isRunPaused = pause;
    }

    public void ContinueRunAnimation()
    {
      this.isRunContinued = true;
    }
  }
}
