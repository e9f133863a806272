/*
 * Places touch circles on the item parent where the touch cursor presses or drags, but only while
 * the game is running. A press adds a circle, and a drag adds one at most every 0.05 seconds. Each
 * circle removes itself from the list when its show ends. Once 20 circles are alive, a flag blocks
 * new circles until the touch is released.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ValriNex {


  public class TouchCtl : 
    Ctl
  {
    private const float CirclePutInterval = 0.05f;
    private const int CircleMaxCount = 20;
    private HudTouchCursor uruTouchCursor;
    private List<TouchCircle> touchCircleList;
    private float lastAddTime;
    private bool touchCircleMaxFlg;

    /// <summary>
    /// The list and cursor subscriptions are set up here, so Ready must run before End, which
    /// unsubscribes and clears the cursor.
    /// </summary>
    public override void Ready()
    {
      this.touchCircleList = new List<TouchCircle>();
      this.uruTouchCursor = Context.hud.touchCursor;
      this.uruTouchCursor.onPress += new System.Action<bool>(this.OnPress);
      this.uruTouchCursor.onDrag += new System.Action(this.OnDrag);
    }

    public override void Start()
    {
    }

    public override void End()
    {
      this.uruTouchCursor.onPress -= new System.Action<bool>(this.OnPress);
      this.uruTouchCursor.onDrag -= new System.Action(this.OnDrag);
      this.uruTouchCursor = null;
      this.touchCircleMaxFlg = false;
    }

    private void OnPress(bool flg)
    {
      if (flg)
        this.AddTouchCircle((Vector2) this.uruTouchCursor.touch3DPosition);
      else
        this.touchCircleMaxFlg = false;
    }

    private void OnDrag()
    {
      // lastAddTime changes only when a circle is actually added, so blocked attempts do not push
      // back the next drag circle.
      if (Logic.logicTime.time - this.lastAddTime < CirclePutInterval)
        return;
      this.AddTouchCircle((Vector2) this.uruTouchCursor.touch3DPosition);
    }

    private void AddTouchCircle(Vector2 pos)
    {
      if (!Logic.status.gameStatusIsGame)
        return;
      // The flag stays set after circles expire. A held drag that reaches 20 circles therefore
      // places no more until release resets the flag and a new press starts again.
      if (this.touchCircleMaxFlg || this.touchCircleList.Count >= CircleMaxCount)
      {
        this.touchCircleMaxFlg = true;
      }
      else
      {
        this.lastAddTime = Logic.logicTime.time;
        TouchCircle circle = TouchCircle.Make();
        circle.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Context.segment.itemParent.AddUruBodyTouchCircle(circle, pos);
        this.touchCircleList.Add(circle);
        // The completion callback removes the circle from the list, freeing a slot under the limit
        // of 20.
        circle.Show(() =>
        {
          this.touchCircleList.Remove(circle);
          circle.HideAndDestroy();
        });
      }
    }
  }
}
