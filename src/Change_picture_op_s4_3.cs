/*
 * Runs a picture-combination lock with up to seven buttons. Each button is a child named "1" to
 * "7", shows exactly one of its own numbered child pictures, and steps to the next picture on each
 * click, wrapping after MAXImage. Start and OnEnable copy the public start values into the private
 * lock counters and call init. init registers Click1 on every button it finds and shows each
 * starting picture without sound or checking. Click1 advances a counter and passes it to
 * changePassWord, which shows the picture, plays a sound and compares the first btnCount counters
 * with a1 to a7. A full match calls success, and once isOpen is set every later display change is
 * ignored.
 */
using UnityEngine;
using DG.Tweening;
public class Change_picture_op_s4_3 : baseGuizi
{
    Transform item_btn1;
    Transform item_btn2;
    Transform item_btn3;
    Transform item_btn4;
    Transform item_btn5;
    Transform item_btn6;
    Transform item_btn7;
  /// <summary>
  /// Number of leading buttons whose counters must match; any value outside 1 to 7 never reaches
  /// success.
  /// </summary>
  public  int btnCount;
  /// <summary>
  /// Highest picture number; each counter cycles through 1 to MAXImage.
  /// </summary>
  public int MAXImage;
  /// <summary>
  /// Starting picture number per button, copied into the matching lock counter by Start and by each
  /// re-enable.
  /// </summary>
  public int start1;
  public int start2;
  public int start3;
  public int start4;
  public int start5;
  public int start6;
  public int start7;
    /// <summary>
    /// Current picture number per button; these, not the start values, are compared with a1 to a7.
    /// </summary>
    int lock1;
    int lock2;
    int lock3;
    int lock4;
    int lock5;
    int lock6;
    int lock7;

  /// <summary>
  /// Target picture numbers; only a1 up to the one numbered btnCount take part in the check.
  /// </summary>
  public  int a1;
  public  int a2;
  public  int a3;
  public  int a4;
  public  int a5;
  public  int a6;
  public  int a7;
    /// <summary>
    /// Set once success opens the lock; afterwards changePassWord returns at once and OnEnable no
    /// longer resets the counters.
    /// </summary>
    bool isOpen=false;
    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so this flag stops OnEnable from
    /// touching the buttons before Start has looked them up.
    /// </summary>
    bool isInit = false;
    // Use this for initialization
    void Start()
    {
        lock1 = start1;
        lock2 = start2;
        lock3 = start3;
        lock4 = start4;
        lock5 = start5;
        lock6 = start6;
        lock7 = start7;
         // Buttons are direct children named "1" to "7"; absent ones stay null, are skipped by
         // init and never match in Click1.
         item_btn1 = transform.Find("1");
         item_btn2 = transform.Find("2");
         item_btn3 = transform.Find("3");
         item_btn4 = transform.Find("4");
         item_btn5 = transform.Find("5");
         item_btn6 = transform.Find("6");
         item_btn7 = transform.Find("7");

        init();
        isInit = true;
    }
    void OnEnable()
    {
        // Re-enabling an unsolved lock restores every counter to its start value, so progress made
        // before the object was disabled is discarded.
        if (isInit && !isOpen)
        {
            lock1 = start1;
            lock2 = start2;
            lock3 = start3;
            lock4 = start4;
            lock5 = start5;
            lock6 = start6;
            lock7 = start7;
            init();
        }
    }
    /// <summary>
    /// Registers Click1 for each existing button and shows its current picture with init set to
    /// true. That hides the other pictures but plays no sound and runs no success check, so a
    /// starting arrangement equal to the answer does not open the lock.
    /// </summary>
    void init()
    {
        if (item_btn1)
        {
            NewEventInterface.AddOnEvent(item_btn1, Click1, "onClick");
            changePassWord(item_btn1.gameObject, lock1,true);
        }
        if (item_btn2)
        {
            NewEventInterface.AddOnEvent(item_btn2, Click1, "onClick");
            changePassWord(item_btn2.gameObject, lock2, true);
        }
        if (item_btn3)
        {
            NewEventInterface.AddOnEvent(item_btn3, Click1, "onClick");
            changePassWord(item_btn3.gameObject, lock3, true);
        }

        if (item_btn4)
        {
            NewEventInterface.AddOnEvent(item_btn4, Click1, "onClick");
            changePassWord(item_btn4.gameObject, lock4, true);
        }

        if (item_btn5)
        {
            NewEventInterface.AddOnEvent(item_btn5, Click1, "onClick");
            changePassWord(item_btn5.gameObject, lock5, true);
        }

        if (item_btn6)
        {
            NewEventInterface.AddOnEvent(item_btn6, Click1, "onClick");
            changePassWord(item_btn6.gameObject, lock6, true);
        }

        if (item_btn7)
        {
            NewEventInterface.AddOnEvent(item_btn7, Click1, "onClick");
            changePassWord(item_btn7.gameObject, lock7, true);
        }

    }
    /// <summary>
    /// Copies the picture being left and parents the copy under the "ani" child without keeping its
    /// world position. Over 0.5 seconds it tweens the copy to local y 214 while fading its Image to
    /// transparent. The copy is destroyed when the fade tween is killed, which DOTween does on
    /// completion by default.
    /// </summary>
    void showAnim(Transform tr)
    { 
        Transform clone= Instantiate(tr);
        clone.gameObject.SetActive(true);
        clone.SetParent(transform.Find("ani"),false);
        clone.DOLocalMoveY(214,0.5f);
        clone.GetComponent<UnityEngine.UI.Image>().DOFade(0,0.5f).OnKill(()=> {
            Destroy(clone.gameObject);
        });
    }
    public void Click1(Transform tr)
    {
        GameObject _go = tr.gameObject;
        if (tr == item_btn1)
        {
            // A start value with no matching picture (allowed by init) has nothing to animate.
            if (tr.Find(lock1 + string.Empty))
            {
                showAnim(tr.Find(lock1 + string.Empty));
            }
            // Only the first button plays the fly-away animation before stepping. Worked wrap:
            // with MAXImage 4, lock1 goes from 3 to 4, then from 4 to 5, which equals MAXImage + 1
            // and becomes 1.
            lock1 ++;
            if (lock1 == MAXImage + 1)
            {
                lock1 = 1;
            }
            // changePassWord reads all counters itself, so the check sees this updated value
            // together with the current values of the others.
            changePassWord(_go, lock1);
        }
        else if (tr == item_btn2)
        {
            // Same step and wrap as the first button, without the animation.
            lock2 ++;
            if (lock2 == MAXImage + 1)
            {
                lock2 = 1;
            }
            changePassWord(_go, lock2);
        }
        else if (tr == item_btn3)
        {
            lock3 ++;
            if (lock3 == MAXImage + 1)
            {
                lock3 = 1;
            }
            changePassWord(_go, lock3);
        }
        else if (tr == item_btn4)
        {
            lock4 ++;
            if (lock4 == MAXImage + 1)
            {
                lock4 = 1;
            }
            changePassWord(_go, lock4);
        }
        else if (tr == item_btn5)
        {
            lock5 ++;
            if (lock5 == MAXImage + 1)
            {
                lock5 = 1;
            }
            changePassWord(_go, lock5);
        }
        else if (tr == item_btn6)
        {
            lock6 ++;
            if (lock6 == MAXImage + 1)
            {
                lock6 = 1;
            }
            changePassWord(_go, lock6);
        }
        else if (tr == item_btn7)
        {
            lock7 ++;
            if (lock7 == MAXImage + 1)
            {
                lock7 = 1;
            }
            changePassWord(_go, lock7);
        }

    }
    /// <summary>
    /// Displays picture numb on go by hiding every child and then activating only the child named
    /// numb.
    /// </summary>
    void changePassWord(GameObject go, int numb,bool init=false)
    {
        if (isOpen)
        {
            return;
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Init mode tolerates a missing picture and returns before the sound and the answer check.
        if (init)
        {
            if (go.transform.Find(numb + string.Empty))
            {
                go.transform.Find(numb + string.Empty).gameObject.SetActive(true);
            }
            return;
        }

        // Outside init the child named numb is looked up without a guard, so every value from 1 to
        // MAXImage needs a matching child.
        go.transform.Find(numb + string.Empty).gameObject.SetActive(true);
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Example: btnCount 2 with a1 = 3 and a2 = 1 succeeds as soon as lock1 is 3 and lock2 is
        // 1, whatever lock3 to lock7 show.
        if (btnCount == 1)
        {
            if (lock1 == a1)
            {
                success();
            }
        }
        else if (btnCount == 2)
        {
            if (lock1 == a1 && lock2 == a2)
            {
                success();
            }
        }
        else if (btnCount == 3)
        {
            if (lock1 == a1 && lock2 == a2 && lock3 == a3)
            {
                success();
            }
        }
        else if (btnCount == 4)
        {
            if (lock1 == a1 && lock2 == a2 && lock3 == a3 && lock4 == a4)
            {
                success();
            }
        }
        else if (btnCount == 5)
        {
            if (lock1 == a1 && lock2 == a2 && lock3 == a3 && lock4 == a4 && lock5 == a5)
            {
                success();
            }
        }
        else if (btnCount == 6)
        {
            if (lock1 == a1 && lock2 == a2 && lock3 == a3 && lock4 == a4 && lock5 == a5 && lock6 == a6)
            {
                success();
            }
        }
        else if (btnCount == 7)
        {
            if (lock1 == a1 && lock2 == a2 && lock3 == a3 && lock4 == a4 && lock5 == a5 && lock6 == a6 && lock7 == a7)
            {
                success();
            }
        }
    }
     /// <summary>
     /// The lock opens only when the base class's GetCanOp allows it; otherwise isOpen stays false
     /// and later clicks keep checking.
     /// </summary>
     void success()
    {
        if (GetCanOp())
        {
            onOpen();
            isOpen = true;
        }
    }
}
