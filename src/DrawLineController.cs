/*
 * Draws animated curved lines between pairs of transforms using Vectrosity. DrawLineController is
 * a per-scene singleton that calls Update on each registered DrawLineUnit every frame until the
 * game finishes. Each unit registers itself in its constructor, so the controller's Awake must
 * have run before any unit is built. Every frame a unit rebuilds its curve from the current
 * positions and advances a loop: the line grows, holds, shrinks from the start, then stays hidden
 * for four seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;

public class DrawLineController : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each Awake, so the last awakened controller receives all units.
    /// </summary>
    public static DrawLineController Instance;

    public List<DrawLineUnit> DrawLineList;


    void Awake()
    {
        Instance = this;
        DrawLineList = new List<DrawLineUnit>();
    }

    void Update()
    {
        if (!GameController.instance.isFinishGame)
        {
            for (int i = 0; i < DrawLineList.Count; i++)
            {
                DrawLineList[i].Update();
            }
        }
    }
}

public class DrawLineUnit
{
    public Transform startPosition;
    public Transform endPosition;
    private VectorLine drawLine;
    private const int COUNT_CURVE_POINT = 20;
    private float _deltaTimeUpdateDrawIndex;
    private float _timeAccumStepTimeUpdateDrawIndex;
    private float _timeAccumWaitHideLine;

    public DrawLineUnit(string name, Transform startPosition, Transform endPosition, Material m)
    {
        this.startPosition = startPosition;
        this.endPosition = endPosition;

        // 20 curve segments need 21 points; indexes 0 to 20 bound drawStart and drawEnd below.
        Vector3[] points = new Vector3[COUNT_CURVE_POINT + 1];

        drawLine = new VectorLine(name, points, m, 5.0f, LineType.Continuous, Joins.Fill);

        drawLine.continuousTexture = true;
        // A drawEnd of 0 hides the line until UpdateDrawIndex starts growing it.
        drawLine.drawEnd = 0;

        drawLine.Draw3D();

        _timeAccumWaitHideLine = 0;

        DrawLineController.Instance.DrawLineList.Add(this);
    }

    public void Update()
    {
        if (drawLine == null || endPosition == null || startPosition == null)
            return;

        // Anchors sit 2 units above each transform and control points 5 units above, so the curve
        // bows upward and follows moving endpoints.
        drawLine.MakeCurve(
            startPosition.position + Vector3.up * 2,
            startPosition.position + Vector3.up * 5,
            endPosition.position + Vector3.up * 2,
            endPosition.position + Vector3.up * 5,
            COUNT_CURVE_POINT);

        drawLine.AddNormals();

        UpdateDrawIndex();

        if (!GameController.instance.isFinishGame)
        {
            drawLine.Draw3D();
        }
    }

    public void DestroyLine(bool isSmoothedDestroy)
    {
        DrawLineController.Instance.DrawLineList.Remove(this);
        // The line is animated away only if part of it is visible; otherwise it is destroyed at
        // once. The coroutine runs on the controller because this class is not a MonoBehaviour,
        // and since the unit has already left the list, the curve no longer follows its
        // transforms.
        if (isSmoothedDestroy && drawLine.drawEnd != 0 && drawLine.drawStart < drawLine.points3.Length - 2)
        {
            DrawLineController.Instance.StartCoroutine(HideLine());
        }
        else
        {
            VectorLine.Destroy(ref drawLine);
            drawLine = null;
        }
    }

    private IEnumerator HideLine()
    {
        while (drawLine != null && drawLine.drawEnd < drawLine.points3.Length - 1)
        {
            drawLine.drawEnd += 1;
            drawLine.Draw3D();
            yield return new WaitForSeconds(0.02f);
        }
        while (drawLine != null && drawLine.drawStart < drawLine.points3.Length - 2)
        {
            drawLine.drawStart += 1;
            drawLine.Draw3D();
            yield return new WaitForSeconds(0.02f);
        }

        if (drawLine != null)
        {
            VectorLine.Destroy(ref drawLine);
            drawLine = null;
        }
    }

    /// <summary>
    /// drawEnd advances one point every 0.02 s up to 20, taking about 0.4 s. The line holds for 2 s
    /// after the last step, then drawStart advances to 19 at the same rate. Both indexes then reset
    /// to 0, and a 4-second hidden wait follows before the cycle repeats.
    /// </summary>
    private void UpdateDrawIndex()
    {
        if (_timeAccumWaitHideLine > 0)
        {
            _timeAccumWaitHideLine -= Time.deltaTime;
            return;
        }

        // Keeps counting down during the hold, so the first shrink step happens as soon as the
        // hold ends.
        _deltaTimeUpdateDrawIndex -= Time.deltaTime;

        if (drawLine.drawEnd < drawLine.points3.Length - 1)
        {
            if (_deltaTimeUpdateDrawIndex <= 0)
            {
                _deltaTimeUpdateDrawIndex = 0.02f;
                ++drawLine.drawEnd;
                _timeAccumStepTimeUpdateDrawIndex = 2.0f;
            }
        }
        else
        {
            if (_timeAccumStepTimeUpdateDrawIndex > 0)
            {
                _timeAccumStepTimeUpdateDrawIndex -= Time.deltaTime;
            }
            else
            {
                if (drawLine.drawStart < drawLine.points3.Length - 2)
                {
                    if (_deltaTimeUpdateDrawIndex <= 0)
                    {
                        _deltaTimeUpdateDrawIndex = 0.02f;
                        ++drawLine.drawStart;
                        if (drawLine.drawStart >= drawLine.points3.Length - 2)
                        {
                            drawLine.drawStart = 0;
                            drawLine.drawEnd = 0;
                            _timeAccumWaitHideLine = 4.0f;
                        }
                    }
                }
            }
        }
    }
}
