/*
 * Spawns tops at free slots from a fixed list on a timer, lets the player drag them upward, and
 * drops them once their tuoluoItem reports they are finished. FixedUpdate drives everything in
 * order: it counts steps and spawns, reads the press, hold or release, and then sweeps the tracked
 * list. The isHandle flag on each top is shared state. Input sets it while a top is being dragged,
 * and the sweep leaves every top with it set alone.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class mantuoluoManager : MonoBehaviour {
    public List<Vector3> positions = new List<Vector3>();
    public GameObject MTOArray;
    public GameObject prefbMTO;
    /// <summary>
    /// Counted in FixedUpdate steps as beganTime * 50, which equals seconds only at Unity's default
    /// 0.02 s fixed timestep.
    /// </summary>
    public int beganTime = 3;

    public int LifeTime = 4;
    /// <summary>
    /// An upward drag beyond this many screen pixels knocks the top out instead of moving it.
    /// </summary>
    public int distanceY = 40;

    private List<GameObject> mantouArrays = new List<GameObject>();
    private int timeCount = 0;
    private GameObject touchChooseObj = null;
    /// <summary>
    /// Holds the screen point where the press began.
    /// </summary>
    private Vector2 pressStartPoint = new Vector2(0, 0);
    /// <summary>
    /// The held top's Y when the pointer took it; the drag is added to this, not to where it is now.
    /// </summary>
    private float touchBeganY;
    /// <summary>
    /// Whether the press was seen by a step, so a press or release between two steps is not lost.
    /// </summary>
    private bool isPressing = false;
    // Use this for initialization
    void Start ()
    {
        DOTween.Init(true, true, LogBehaviour.Verbose);
    }

    void createMTO() {
        // With distinct positions, fewer tops than slots guarantees randomPosition finds a free
        // slot.
        if (mantouArrays.Count >= positions.Count) return;
        GameObject top = Instantiate(prefbMTO);
        top.GetComponent<tuoluoItem>().lifeTime = LifeTime;
        top.transform.SetParent(MTOArray.transform);
        top.transform.localScale = new Vector3(96,96,1);
        top.transform.localPosition = randomPosition();
        top.GetComponent<Animator>().SetTrigger("tuoin");
        mantouArrays.Add(top);
    }
    Vector3 randomPosition()
    {
        // A slot counts as free when no tracked top's localPosition equals it, so dragging a top
        // off its slot frees that slot.
        List<Vector3> freeSlots = new List<Vector3>();
        List<Vector3> takenSlots = new List<Vector3>();
        foreach (GameObject b in mantouArrays)
        {
            takenSlots.Add(b.transform.localPosition);
        }
        foreach (Vector3 a in positions)
        {
            if (!takenSlots.Contains(a))
            {
                freeSlots.Add(a);
            }
        }
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1.
        Vector3 v = freeSlots[Random.Range(0, freeSlots.Count)];
        return v;
    }

    void checkOutTimeEx() {
        //存放未过期的 陀螺对象
        List<GameObject> keptTops = new List<GameObject>();
        // Tops held by a drag are always kept. Other tops are destroyed once endOver is set, and
        // are given the exit trigger while canendOver is set.
        foreach (GameObject g in mantouArrays) {
            if (g.GetComponent<tuoluoItem>().isHandle == false)
            {
                if (g.GetComponent<tuoluoItem>().endOver)
                {
                    Destroy(g);
                }
                else
                {
                    if (g.GetComponent<tuoluoItem>().canendOver)
                    {
                        g.GetComponent<Animator>().SetTrigger("tuoout");
                    }
                    keptTops.Add(g);
                }
            }
            else
            {
                keptTops.Add(g);
            }
        }
        mantouArrays.Clear();
        // A new list is built instead of removing items inside the foreach, which would throw.
        mantouArrays = keptTops;
    }
    void FixedUpdate () {
		//时间记录；
        timeCount = timeCount + 1;
        // With beganTime 3, a top spawns every 150 steps.
        if (timeCount == beganTime * 50)
        {
            timeCount = 0;
            createMTO();
        }

        if (Input.GetMouseButton(0) && !isPressing)
        {
            isPressing = true;
            pressStartPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 nowPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            // A zero direction makes this a point test for the collider under the pointer.
            var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(nowPoint), Vector2.zero);
            if (hit)
            {
                Debug.Log(hit.transform.gameObject.name);
                if (touchChooseObj != hit.transform.gameObject)
                {
                    // The pointer left the top it held: that one is let go.
                    if (touchChooseObj != null) touchChooseObj.GetComponent<tuoluoItem>().isHandle = false;
                    touchBeganY = hit.transform.localPosition.y;
                }
                touchChooseObj = hit.transform.gameObject;

                // dragY is the total drag since the press. At distanceY 40, a 30 px drag moves the
                // top up, while a 50 px drag fires the exit trigger and clears isHandle so the
                // sweep can remove it.
                if (nowPoint.y > pressStartPoint.y)
                {
                    //点击 产生 移动效果;
                    float dragY = nowPoint.y - pressStartPoint.y;
                    touchChooseObj.GetComponent<tuoluoItem>().isHandle = true;
                    if ((nowPoint.y - pressStartPoint.y) > distanceY)
                    {
                        touchChooseObj.GetComponent<Animator>().SetTrigger("tuoout");
                        touchChooseObj.GetComponent<tuoluoItem>().isHandle = false;
                    }
                    else
                    {
                        // Snapping is on, so the target Y is rounded to a whole number.
                        touchChooseObj.transform.DOLocalMoveY(touchBeganY + dragY, 0.02f, true);
                    }
                }
            }
        }
        else if (isPressing)
        {
            isPressing = false;
            if (touchChooseObj != null)
            {
                touchChooseObj.transform.localScale = new Vector3(96, 96, 1);
                touchChooseObj.GetComponent<Animator>().SetTrigger("backIdle");
                touchChooseObj.GetComponent<tuoluoItem>().isHandle = false;
            }
            pressStartPoint = new Vector2(0, 0);
            touchChooseObj = null;
        }
        //检查 是否有陀螺过了时间 , 并销毁
        checkOutTimeEx();
	}
}
