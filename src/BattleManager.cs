/*
 * Keeps running white and black weight totals for the sheep reported to it and, after each report,
 * sets the velocity of its hit sheep children toward the heavier side. When white leads, a hit
 * "sPlayer" child after the first becomes the one flagged last; when black leads, a hit "sEnemy"
 * child does. Once six or more children are hit, a comparison panel is loaded from Resources under
 * the first child, and its texts show both totals. ResetWeight clears the totals and destroys the
 * panel, so a later report builds a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleManager : MonoBehaviour {
    public float whiteSheepWeight;
    public float blackSheepWeight;
    GameObject lastSheepObj;
    GameObject firstObj;
    GameObject comparisonObject;
    Text pwText;
    Text ewText;
    bool isLastSet = false;
    
    /// <summary>
    /// A tag other than "white" or "black" adds no weight but still reruns the velocity and panel
    /// updates; sc is only logged. Every child must carry a SheepController, since each
    /// GetComponent result is used without a check.
    /// </summary>
    public void CheckForWeight(string sheepTag, float weight, SheepController sc)
    {
        // The first child is cached on the first call and later parents the panel; with no
        // children, GetChild(0) throws here.
        if(firstObj == null)
        {
            firstObj = transform.GetChild(0).gameObject;
        }
        if (sheepTag == "white")
        {
            whiteSheepWeight += weight;
        }else if(sheepTag == "black")
        {
            blackSheepWeight += weight;
        }

        // Equal totals, including both zero, fall to the last branch, which stops every hit sheep.
        if(whiteSheepWeight > blackSheepWeight)
        {
            if(transform.childCount > 0)
            {
                for(int i = 0; i < transform.childCount; i++)
                {
                    if(transform.GetChild(i).GetComponent<SheepController>().isHited)
                    {
                        transform.GetChild(i).GetComponent<SheepController>().velocityValue = 0.35f;
                        // Index 0 is skipped, so the first child keeps its flag unless a later
                        // match clears it in the inner loop.
                        if (i > 0)
                        {
                            if(transform.GetChild(i).gameObject.tag == "sPlayer")
                            {
                                transform.GetChild(i).GetComponent<SheepController>().isLast = true;
                                // Clearing every earlier child lets a later match win: hit
                                // "sPlayer" children at 2 and 4 leave only 4 flagged.
                                for (int x = 0; x < i; x++)
                                {
                                    transform.GetChild(x).GetComponent<SheepController>().isLast = false;
                                }

                                Debug.Log(sc.gameObject.tag);
                                lastSheepObj = transform.GetChild(i).gameObject;
                            }
                            else
                            {
                                transform.GetChild(i).GetComponent<SheepController>().isLast = false;
                            }
                        }
                    }
                }
            }
        }else if(blackSheepWeight > whiteSheepWeight)
        {
            if (transform.childCount > 0)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).GetComponent<SheepController>().isHited)
                    {
                        // Mirror of the white branch, with the speed negated.
                        transform.GetChild(i).GetComponent<SheepController>().velocityValue = -0.35f;
                        if (i > 0)
                        {
                            if(transform.GetChild(i).gameObject.tag == "sEnemy")
                            {
                                for (int x = 0; x < i; x++)
                                {
                                    transform.GetChild(x).GetComponent<SheepController>().isLast = false;
                                }
                                transform.GetChild(i).GetComponent<SheepController>().isLast = true;
                                lastSheepObj = transform.GetChild(i).gameObject;
                            }
                            else
                            {
                                transform.GetChild(i).GetComponent<SheepController>().isLast = false;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (transform.childCount > 0)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).GetComponent<SheepController>().isHited)
                    {
                        transform.GetChild(i).GetComponent<SheepController>().velocityValue = 0;
                    }
                }
            }
        }

        // The panel needs at least six hit children, so fewer children can never qualify.
        if(transform.childCount >= 6)
        {
            int hitCount = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if(transform.GetChild(i).GetComponent<SheepController>().isHited)
                {
                    hitCount += 1;
                }
                
            }

            if(hitCount >= 6)
            {
                // The panel is built once; later calls only refresh its texts, with child 1
                // showing white and child 0 showing black.
                if(comparisonObject == null)
                {
                    comparisonObject = Instantiate(Resources.Load("Comparison")) as GameObject;
                    comparisonObject.transform.parent = firstObj.transform;
                    comparisonObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-55, 0);
                    comparisonObject.transform.localScale = Vector3.one;
                    pwText = comparisonObject.transform.GetChild(1).GetComponent<Text>();
                    ewText = comparisonObject.transform.GetChild(0).GetComponent<Text>();

                    pwText.text = "" + whiteSheepWeight;
                    ewText.text = "" + blackSheepWeight;
                }
                else
                {
                    pwText.text = "" + whiteSheepWeight;
                    ewText.text = "" + blackSheepWeight;
                }
            }
        }
    }

    public void ResetWeight()
    {
        whiteSheepWeight = 0;
        blackSheepWeight = 0;
        // Unity's overloaded equality treats the destroyed panel as null, so the next qualifying
        // report re-creates it.
        Destroy(comparisonObject);
        isLastSet = false;
    }
}
