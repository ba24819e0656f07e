/*
 * Shows the current frame rate on a text mesh every tenth frame. It records one sample each time
 * Params.restTime drops past a new whole second, and DisplayCutIn averages these samples at the
 * end.
 */
using UnityEngine;
using System.Collections;

public class FpsCounter : MonoBehaviour
{
    tk2dTextMesh tk2dTM;
    private ArrayList fpsList = new ArrayList();
    /// <summary>
    /// Starts at the time limit and follows restTime downward; sampling stops once it reaches 0.
    /// </summary>
    private int backTime = (int) Config.TIME_LIMIT;

    public void Start()
    {
        tk2dTM = (tk2dTextMesh) GetComponent("tk2dTextMesh");
    }
    
    public void Update()
    {
        if (backTime > 0)
        {
            float fps = 1.0f / Time.deltaTime;
            if (Time.frameCount % 10 == 0)
            {
                tk2dTM.text = "FPS = " + fps.ToString("0.00");
                tk2dTM.Commit();
            }
            // Example: with restTime at 57.3 and backTime at 58, one sample is stored and backTime
            // becomes 57, so the next sample waits until restTime falls below 57.
            if (Params.restTime < backTime)
            {
                backTime = (int) Params.restTime;
                fpsList.Add(fps);
            }
        }
    }

    public ArrayList getFpsList()
    {
        return fpsList;
    }
}
