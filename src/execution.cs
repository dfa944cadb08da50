/*
 * A runner object steps through a chain of program blocks linked by next, handling one block per
 * physics step, parking itself above the current block and drawing its path with a TrailRenderer.
 * FixedUpdate reads the block's type and its customobject inputs, evaluates expressions with the
 * math component's calculate, and then either moves on to next, jumps (past a matching end, into a
 * case, to an elseif), or returns early so the same block is handled again next step. State
 * carried between steps is the current block, the wait countdown, and two flags that mark jumps
 * back to a loop head and into an else branch. When the chain runs out, the runner destroys itself
 * and appends a line to a UI log text.
 */
using UnityEngine;
using UnityEngine.UI;

public class execution : MonoBehaviour
{
    /// <summary>
    /// Block being run; when it becomes null, the next FixedUpdate destroys the runner.
    /// </summary>
    public GameObject executioning;
    /// <summary>
    /// Set true in Start; the block-handling section of FixedUpdate runs only while this is true.
    /// </summary>
    public bool continueing;
    /// <summary>
    /// Seconds left on the running wait block; only a positive value counts as an active wait.
    /// </summary>
    public float waitingtime;
    /// <summary>
    /// Full length of the current wait, kept so the fill ratio runs from 1 down to 0.
    /// </summary>
    public float wait;
    private math math;
    public GameObject logtext;
    /// <summary>
    /// Set when an end sends control back to its loop head, so the head keeps its running count
    /// instead of reading its expression again; every ordinary advance clears it.
    /// </summary>
    private bool whilejumped;
    /// <summary>
    /// Set when a false if jumps to its elseif, so the elseif runs its own branch instead of
    /// skipping it.
    /// </summary>
    private bool ifelsejamped;
    private bool endpos;
    // Start is called before the first frame update
    void Start()
    {
        continueing = true;
        math = GetComponent<math>();
        ifelsejamped = false;
        logtext = GameObject.Find("logtext");
        // Evaluates a fixed sample expression once at startup; on failure calculate returns false
        // and its message in logst goes to the UI log.
        string str = "1 + 1";
        print(str);
        float answer;
        string logst;
        if(math.calculate(str,out answer,out logst))
        {
            print("計算結果" + answer);
        }
        else
        {
            log(logst);
        }
    }

    private void FixedUpdate()
    {
        // The point is recorded before the move as well as after it, so the trail keeps both the
        // old and the new position.
        GetComponent<TrailRenderer>().AddPosition(transform.position);
        //executioningの状態で位置を調整
        if (executioning == null)
        {
            Destroy(gameObject);
            log("終了");
            return;
        }
        // At an end block the runner keeps its own z depth instead of taking the block's, so the
        // depth reached inside a body is not lost before the end steps it back out.
        if (executioning.GetComponent<programblock>().blocktype=="end")
        {
            Vector3 vector = executioning.transform.position + new Vector3(0, 0.5f, 0);
            vector.z = transform.position.z;
            transform.position = vector;
            GetComponent<TrailRenderer>().AddPosition(transform.position);
        }
        else
        {
            transform.position =executioning.transform.position+ new Vector3(0, 0.5f, 0);
            GetComponent<TrailRenderer>().AddPosition(transform.position);
        }
        //waittingtime
     if(waitingtime>0 && executioning.GetComponent<programblock>().blocktype == "wait")
        {
            waitingtime -= Time.deltaTime;
            // The radial fill shows the fraction left, e.g. wait 2 with 0.5 s gone gives 1.5 / 2 =
            // 0.75.
            executioning.GetComponent<programblock>().customobject[1].GetComponent<Image>().fillAmount = waitingtime / wait;
            if (waitingtime <=0 )
            {
                // On expiry the runner moves past the wait directly; the continueing section below
                // then processes that next block in the same frame. Past the last block, the top of
                // the next frame ends the run.
                executioning = executioning.GetComponent<programblock>().next;
                whilejumped = false;
            }
            else
            {
                return;
            }
        }
        //continueing
        if (continueing && executioning != null)
        {
            //wait
            if (executioning.GetComponent<programblock>().blocktype == "wait")
            {
                // A positive result starts the countdown and holds the runner here. A zero,
                // negative or failed result falls through to the ordinary advance at the bottom,
                // so the wait is skipped.
                string str = executioning.GetComponent<programblock>().customobject[0].GetComponent<InputField>().text;
                float answer;
                string logst;
                if (math.calculate(str, out answer, out logst))
                {
                    wait = answer;
                    waitingtime = answer;
                    if (answer > 0)
                    {
                        return;
                    }
                }
                else
                {
                    log(logst);
                }
            }
            // set
            if (executioning.GetComponent<programblock>().blocktype == "set")
            {
                string str = executioning.GetComponent<programblock>().customobject[0].GetComponent<InputField>().text;
                int type = executioning.GetComponent<programblock>().customobject[1].GetComponent<Dropdown>().value;
                string str1 = executioning.GetComponent<programblock>().customobject[2].GetComponent<InputField>().text;
                float answer;
                string logst;
                if (math.calculate(str1, out answer, out logst))
                {
                    
                    // A target written as "name.key" edits robot blocks: each robotblock-tagged
                    // object whose blockdata "name" equals the part before the dot gets the key
                    // after it changed. The dropdown picks the operation: 0 assigns, 1 adds, 2
                    // subtracts. For example, "arm.x" with mode 1, answer 2 and a stored "3"
                    // becomes "5". Modes 1 and 2 need the stored value to parse as a float.
                    if (str.Split('.').Length>1)
                    {
                        foreach(var rb in GameObject.FindGameObjectsWithTag("robotblock"))
                        {
                            var b = rb.GetComponent<robotBlock>();
                            if (b!=null)
                            {
                                if (b.blockdata["name"]==str.Split('.')[0])
                                {
                                    var data = str.Split('.')[1];
                                    switch (type)
                                    {
                                        case 0:
                                            b.blockdata[data] = answer.ToString();
                                            break;
                                        case 1:
                                            b.blockdata[data] =(float.Parse(b.blockdata[data])+answer).ToString();
                                            break;
                                        case 2:
                                            b.blockdata[data] = (float.Parse(b.blockdata[data]) - answer).ToString();
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A name without a dot is a global variable, changed with the same three
                        // dropdown modes.
                        switch (type)
                        {
                            case 0:
                                variables.variable[str] = answer;
                                break;
                            case 1:
                                variables.variable[str] += answer;
                                break;
                            case 2:
                                variables.variable[str] -= answer;
                                break;
                        }
                    }
                }
                else
                {
                    log(logst);
                }
            }
            //loop
            if (executioning.GetComponent<programblock>().blocktype == "loop")
            {
                // Entering a loop body moves the runner one unit deeper in z. The matching end
                // moves it back to the block's z minus one.
                transform.position = transform.position + new Vector3(0, 0, 1);
                GetComponent<TrailRenderer>().AddPosition(transform.position);
                whileblock whileblock = executioning.GetComponent<whileblock>();
                // A fresh entry reads the loop count. A return from the end skips this and keeps
                // counting down.
                if (!whilejumped)
                {
                    string str = executioning.GetComponent<programblock>().customobject[0].GetComponent<InputField>().text;
                    float answer;
                    string logst;
                    if (math.calculate(str, out answer, out logst))
                    {
                        // The count is truncated toward zero, so 2.7 runs twice. A count below 1
                        // skips the body by moving past the matching end.
                        whileblock.looptimes = (int)answer;
                        whileblock.looptimescount= (int)answer;
                        if (whileblock.looptimes <= 0)
                        {
                            executioning = whileblock.end.GetComponent<programblock>().next;
                        print("ジャンプ");
                            transform.position = transform.position + new Vector3(0, 0, -1);
                            GetComponent<TrailRenderer>().AddPosition(transform.position);
                            return;
                        }
                    }
                    else
                    {
                        log(logst);
                    }
                }
                // The count drops on each pass, and the block label shows remaining/total, e.g.
                // "2/3" on the first pass of a 3-pass loop.
                whileblock.looptimescount-=1;
                executioning.GetComponent<programblock>().customobject[1].GetComponent<Text>().text = "回数ループ\n" + whileblock.looptimescount + "/" + whileblock.looptimes;
            }
            //while
            if (executioning.GetComponent<programblock>().blocktype == "while")
            {
                whileblock whileblock = executioning.GetComponent<whileblock>();
                // The condition is true when the result is above zero. A zero or negative result
                // leaves by jumping to the next block after the matching end. Because the end
                // hands control straight back here, the condition is tested before every pass.
                if (!whilejumped)
                {
                    string str = executioning.GetComponent<programblock>().customobject[0].GetComponent<InputField>().text;
                    float answer;
                    string logst;
                    if (math.calculate(str, out answer, out logst))
                    {
                        if (answer <= 0)
                        {
                            executioning = executioning.GetComponent<whileblock>().end;
                            executioning = executioning.GetComponent<programblock>().next;
                            whilejumped = false;
                            return;
                        }
                    }
                    else
                    {
                        log(logst);
                    }
                }
                transform.position = transform.position + new Vector3(0, 0, 1);
                GetComponent<TrailRenderer>().AddPosition(transform.position);
                whileblock.looptimescount -= 1;
            }
            // The selector is compared with each case's expression by exact float equality, and
            // the first match becomes the current block. If nothing matches, or the selector
            // fails, control falls through to the switch's own next.
            if (executioning.GetComponent<programblock>().blocktype=="swich")
            {
                string str = executioning.GetComponent<programblock>().customobject[0].GetComponent<InputField>().text;
                float answer;
                string logst;
                if (math.calculate(str, out answer, out logst))
                {
                    print("swich" + answer);
                    foreach (GameObject o in executioning.GetComponent<swich>().cases)
                    {
                        string str2 = o.GetComponent<programblock>().customobject[0].GetComponent<InputField>().text;
                        float answer2;
                        string logst2;
                        if (math.calculate(str2, out answer2, out logst2))
                        {
                            print("case" + answer2);
                            if (answer == answer2)
                            {
                                executioning = o;
                                return;
                            }
                        }
                        else
                        {
                            log(logst2);
                        }
                    }
                }
                else
                {
                    log(logst );
                }
            }
            // A positive condition enters the body one level deeper. Otherwise control goes to the
            // linked elseif with the flag set, or, when there is none, past the matching end. If
            // the expression fails, the error is logged and control still advances to next, which
            // is the first body block.
            if (executioning.GetComponent<programblock>().blocktype == "if")
            {
                string str = executioning.GetComponent<programblock>().customobject[0].GetComponent<InputField>().text;
                float answer;
                string logst;
               
                if (math.calculate(str, out answer, out logst))
                {
                    if (answer > 0)
                    {
                        transform.position = transform.position + new Vector3(0, 0, 1);
                        GetComponent<TrailRenderer>().AddPosition(transform.position);
                    }
                    else
                    {
                        if (executioning.GetComponent<whileblock>().elseif != null)
                        {
                            transform.position = executioning.GetComponent<whileblock>().elseif.transform.position + new Vector3(0, 0.5f, -1);
                            GetComponent<TrailRenderer>().AddPosition(transform.position);
                            executioning = executioning.GetComponent<whileblock>().elseif;
                            ifelsejamped = true;
                            return;
                        }
                        else
                        {
                            executioning = executioning.GetComponent<whileblock>().end;
                            executioning = executioning.GetComponent<programblock>().next;
                            whilejumped = false;
                            return;
                        }
                        
                    }
                }
                else
                {
                    log(logst);
                }
            }
            else if (executioning.GetComponent<programblock>().blocktype != "elseif")
            {
                ifelsejamped = false;
            }

            // An elseif reached by running off the end of the true branch jumps to the block held
            // in its customobject[0]. One reached through a false if (flag set) falls through to
            // next, entering its own branch.
            if (executioning.GetComponent<programblock>().blocktype == "elseif")
            {
                if (!ifelsejamped)
                {
                    if (executioning.GetComponent<programblock>().customobject[0] != null)
                    {
                        transform.position = executioning.transform.position + new Vector3(0, 0.5f, -1);
                        executioning = executioning.GetComponent<programblock>().customobject[0];
                        whilejumped = false;
                        ifelsejamped = false;
                        return;
                    }
                }

            }
            // The end's customobject[0] holds the block that opened the structure, and the runner
            // steps back out to the block's depth minus one.
            if (executioning.GetComponent<programblock>().blocktype == "end")
            {
                transform.position = executioning.transform.position + new Vector3(0, 0.5f, -1);
                GetComponent<TrailRenderer>().AddPosition(transform.position);
                GameObject begin = executioning.GetComponent<programblock>().customobject[0];
                whileblock whileblock = begin.GetComponent<whileblock>();
                if (begin.GetComponent<programblock>().blocktype == "loop")
                {
                    // The loop repeats while a pass remains. With a count of 3, entry leaves 2 and
                    // the end sees 1, so it jumps back; the count then goes to 1 and the end sees
                    // 0, so it jumps back; the count then goes to 0 and the end sees -1, so the
                    // loop resets and exits. The body runs 3 times.
                    if (whileblock.looptimescount-1 >= 0)
                    {
                        executioning = begin;
                        whilejumped = true;
                        return;
                    }
                    else
                    {
                        begin.GetComponent<programblock>().customobject[1].GetComponent<Text>().text = "回数ループ";
                        whileblock.looptimes = 0;
                        whileblock.looptimescount = 0;
                        whilejumped = false;
                        log("ループ終了");
                    }
                }
                // A while end always returns to its head, where the condition is tested again.
                if (begin.GetComponent<programblock>().blocktype == "while")
                {
                    executioning = begin;
                    return;
                }
                // A case's end leaves the whole switch: the case's parent is the switch block, and
                // control goes to that block's next.
                if(begin.GetComponent<programblock>().blocktype == "case")
                {
                    executioning = begin.transform.parent.gameObject;
                    executioning = executioning.GetComponent<programblock>().next;
                    whilejumped = false;
                    print(begin.name);
                    return;
                }
            }
            
                // Ordinary advance. An end of chain found here ends the run at once, without
                // waiting for the next step.
                executioning = executioning.GetComponent<programblock>().next;
            whilejumped = false;
            if (executioning == null)
            {
                Destroy(gameObject);
                log("終了");
            }
        }
    }
    /// <summary>
    /// Appends one line and resizes the text's RectTransform height to its preferred height, so the
    /// rect grows with the log.
    /// </summary>
    public void log(string text)
    {
        var txt = logtext.GetComponent<Text>();
        txt.text += "\n" + text;
        logtext.GetComponent<RectTransform>().sizeDelta = new Vector2(logtext.GetComponent<RectTransform>().sizeDelta.x, logtext.GetComponent<Text>().preferredHeight);
    }
}
