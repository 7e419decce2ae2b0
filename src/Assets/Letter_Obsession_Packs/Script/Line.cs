/*
 * Keeps a polyline as separate two-point LineRenderer children, one per segment, plus a 100-slot
 * point array. Segment i joins points[i-1] to points[i]. SetVertexCount enables the first count
 * segments, AddPoint sets both ends of a segment, and UpdateLastLine moves only its end.
 * Vector3.zero marks an empty point slot, and ResetPoint restores that state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Line : MonoBehaviour
{
	public List<LineRenderer> lines = new List<LineRenderer>();
	public Vector3[] points = new Vector3[100];
	public int NumOfActiveLines;
	// Use this for initialization
	void Start ()
	{
		// Find all lines in hierarchy
		foreach(Transform child in transform)
		{
			lines.Add(child.GetComponent<LineRenderer>());
		}

		// All lines hidden by default
		SetVertexCount(0);
	}
	
	public void SetVertexCount(int count)
	{
		int i = 0;
		NumOfActiveLines = 0;
		// Adds one line, cloned from child 0, when more are requested than exist.
		if (lines.Count < count) {
			AddLine ();
		}
		foreach (LineRenderer l in lines) {
			if (i < count) {
				l.enabled = true;
				NumOfActiveLines++;
			} else {
				l.enabled = false;
			}
			i++;
		}
	}
	
	// Add new point to line
	public void AddPoint(Vector3 position,int index)
	{
		points[index] = position;
		// Index 0 only records the start point; segments begin at index 1.
		if(index>0)
		{
			lines[index].SetPosition(0,points[index-1]);
		   lines[index].SetPosition(1,points[index]);
		}
	}

	// Add new line at the end
	void AddLine()
	{
		GameObject newLine = Instantiate (transform.GetChild (0).gameObject);
		newLine.transform.SetParent (transform);
		lines.Add(newLine.GetComponent<LineRenderer> ());
	}

	public void UpdateLastLine(Vector3 position,int index)
	{
		points[index] = position;
		lines[index].SetPosition(1,points[index]);
	}

	public bool ContainsAsPreviosPoint(Vector3 position)
	{
        // Length becomes the index of the last filled point, the one before the first zero slot.
        // For example, filled points 0 to 3 give Length 3, and the check compares points[1].
        int Length = -1;
        for(int i=0;i<points.Length;i++)
        {
            if(points[i+1] == Vector3.zero)
            {
                Length = i;
                break;
            }
        }

        if(Length > 1)
        {
            return points[Length - 2] == position;
        }

        return false;
    }

    public bool Contains(Vector3 position)
    {
        return points.Contains(position);
    }

    public bool IsLastLineStartPoint(Vector3 position)
    {
        // Compares against the start of the last enabled segment; NumOfActiveLines comes from the
        // last SetVertexCount call.
        return System.Object.Equals(lines[NumOfActiveLines - 1].GetPosition(0), position);
    }

    public void ResetPoint()
    {
        for(int i=0;i<points.Length;i++)
        {
            points[i] = Vector3.zero;
        }
    }
}
