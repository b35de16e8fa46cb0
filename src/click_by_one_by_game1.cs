/*
 * Checks a sequence of button presses against the comma-separated answer in Answerstr and opens
 * the container once the whole sequence is entered in order. Start finds three rotating pieces and
 * a close button, splits the answer into st, and wires the close button to Click2. Click1 receives
 * the pressed button's GameObject and acts on its name. Buttons 1 to 6 also turn a piece 30
 * degrees either way, and every press goes through check, which walks index through st. Any wrong
 * press, and the final correct one, reset index to 0 through init.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class click_by_one_by_game1 : baseGuizi
{
    /// <summary>
    /// Answer digits separated by commas; each is parsed with int.Parse, and so is each button
    /// name.
    /// </summary>
    public string Answerstr;
    string nextNumb;
    Transform item1;
    Transform item2;
    Transform item3;
    Transform closebtn;
    string[] st;
    /// <summary>
    /// Position in st of the next expected press.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Set on success; after that Click1 and OnEnable do nothing.
    /// </summary>
    bool isOver;
    bool isInit = false;
    // Use this for initialization
    void Start()
    {
        closebtn = transform.Find("close");
        item1 = transform.Find("item/1");
        item2 = transform.Find("item/2");
        item3 = transform.Find("item/3");
        NewEventInterface.AddOnEvent(closebtn, Click2, "onClick");
        // st is split only when an answer string is set.
        if (Answerstr != string.Empty)
        {
            st = Answerstr.Split(',');
            index = 0;
        }
        isInit = true;
        init();
    }
    void init()
    {
        index = 0;
    }
    /// <summary>
    /// Re-enabling an unsolved puzzle restarts the sequence and returns all three pieces to zero
    /// rotation. This is skipped before Start, because the pieces have not yet been found.
    /// </summary>
    void OnEnable()
    {
        if (isOver || !isInit)
        {
            return;
        }
        init();
        item1.transform.localRotation = Quaternion.Euler(0, 0, 0);
        item2.transform.localRotation = Quaternion.Euler(0, 0, 0);
        item3.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
    public void Click2(Transform tr)
    {
        if (tr == closebtn)
        {
            // Shrinks to zero over 0.3 seconds while the Image fades over 0.25 seconds. When the
            // scale tween is killed, the panel is deactivated and its open state is saved as false
            // through SQLManager.
            transform.DOScale(0,0.3f).SetEase(Ease.Linear).OnKill(() => {
                gameObject.SetActive(false);
                SQLManager.GetInstance().ChangeOPState(saveOpenInfoKey, LevelInGame, false);
            });
            transform.GetComponent<UnityEngine.UI.Image>().DOFade(0, 0.25f);
        }
    }
    public void Click1(GameObject go)
    {

        if (isOver)
        {
            return;
        }
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (go.name == "1")
        {
            // Adds 30 degrees to the piece's current z angle. Button 2 turns the same piece back
            // by 30, and buttons 3 to 6 do likewise for the second and third pieces.
            item1.transform.localRotation = Quaternion.Euler(0, 0, item1.eulerAngles.z + 30);
            // A correct press that is not the last keeps progress; any other result makes init set
            // index back to 0.
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "2")
        {
            item1.transform.localRotation = Quaternion.Euler(0, 0, item1.eulerAngles.z - 30);
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "3")
        {
            item2.transform.localRotation = Quaternion.Euler(0, 0, item2.eulerAngles.z + 30);
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "4")
        {
            item2.transform.localRotation = Quaternion.Euler(0, 0, item2.eulerAngles.z - 30);
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "5")
        {
            item3.transform.localRotation = Quaternion.Euler(0, 0, item3.eulerAngles.z + 30);
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "6")
        {
            item3.transform.localRotation = Quaternion.Euler(0, 0, item3.eulerAngles.z - 30);
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "7")
        {


            // Buttons 7, 8, 9 and 0 only enter digits and turn nothing.
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "8")
        {
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "9")
        {
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
        else if (go.name == "0")
        {
            if (check(go.name))
            {
                return;
            }
            else
            {
                init();
            }
        }
    }
    /// <summary>
    /// Returns true only when numb equals the expected digit and more digits remain, and in that
    /// case advances index. With answer "3,1", pressing 3 moves index to 1; pressing 1 then matches
    /// the last digit, tries to open and returns false, so the caller resets index. A wrong press
    /// is not retried as the first digit: with the same answer, 3, 3, 1 fails, because the second 3
    /// resets index and the 1 is then compared with 3.
    /// </summary>
    bool check(string numb)
    {
        if (int.Parse(st[index]) == int.Parse(numb))
        {
            if (index == st.Length - 1)
            {
                print(11);
                // Opening depends on GetCanOp; if it refuses, isOver stays false and the full
                // sequence must be entered again.
                if (GetCanOp())
                {
                    onOpen();
                    isOver = true;
                }
                return false;
            }
            index++;
            return true;
        }
        return false;
    }
}
