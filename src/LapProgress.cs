using System;
using UnityEngine;

public delegate void CrossedTheLineEvent(GameObject sender);
public delegate void OutOfBoundsEvent(Vector3 pos, Quaternion rot);

public class LapProgress : MonoBehaviour
{
    public CheckpointInfo cpi;

    [NonSerialized]
    public int numLaps=3;

    int nextIx,prevIx;
    bool nextSide,prevSide;

    float[] sectorLength;   // length of each sector (between 2 checkpoints)
    float progress;         // distance travelled since the car was on the previous sector

    int lap;                // number of laps completed so far

    bool human;

    public int numVisits;

    public event CrossedTheLineEvent crossedLine;
    public event OutOfBoundsEvent outOfBounds;

    public bool RaceOver {get{
                              return lap>numLaps;
                          }}

    public bool VisitedAllCheckpoints {get{
        									return numVisits >= cpi.CheckPoints.Length && lap>1;
    										}
    }

    public Progress GetProgress {
                                    get {
                                            return new Progress(lap,prevIx,progress);
                                        }
                                }

    void Start()
    {
        cpi=new CheckpointInfo();

        nextIx=0;
        nextSide=cpi.CheckPlanes[0].GetSide(transform.position);
        prevIx=cpi.CheckPoints.Length-1;
        prevSide=cpi.CheckPlanes[cpi.CheckPlanes.Length-1].GetSide(transform.position);

        lap=0;
        human=gameObject.tag=="Player";
    }

    void Update()
    {
        bool s;
        s=cpi.CheckPlanes[nextIx].GetSide(transform.position);      // on which side of the next plane am I 
        bool newlap=false;
        if(s!=nextSide)                                             // if the side has changed, I have gone through the next plane
        {
            newlap=true;
            numVisits++;
            prevIx=nextIx;                                          // update indeces and sides
            prevSide=cpi.CheckPlanes[prevIx].GetSide(transform.position);
            nextIx=(nextIx+1)%cpi.CheckPlanes.Length;
            nextSide=cpi.CheckPlanes[nextIx].GetSide(transform.position);
        }
        else                                                        // check the opposite side
        {
            s=cpi.CheckPlanes[prevIx].GetSide(transform.position);
            if(s!=prevSide)                                         // if the side of the previous plane changed, I've just left the sector through the backdoor
            {
                numVisits--;
                if(prevIx==0)                                       // did he go across the start/finish line backwards?
                {
                    lap--;
                }
                nextIx=prevIx;                                      // update the indeces and sides
                nextSide=cpi.CheckPlanes[nextIx].GetSide(transform.position);
                prevIx--;
                if(prevIx<0)
                {
                    prevIx+=cpi.CheckPlanes.Length;
                }
                prevSide=cpi.CheckPlanes[prevIx].GetSide(transform.position);
            }
        }
        // compute the distance between the 2 checkpoints and the position of the car
        Vector3 dir=cpi.CheckPoints[nextIx].transform.position-cpi.CheckPoints[prevIx].transform.position;
        Vector3 dir2=cpi.CheckPoints[nextIx].transform.position-transform.position;
        float sectorlength=dir.magnitude;
        float cardist=dir2.magnitude;
        // compute the angle between the 2 directions
        float angle=Vector3.Angle(dir2,dir);
        // project the car's position onto the sector
        float d1=cardist*Mathf.Cos(angle*Mathf.Deg2Rad);
        // update the length of the projection of the car's position, this will tell me how far the car has gone since the beginning of the sector
        progress=sectorlength-d1;
        // crossed the finish line?
        if(newlap && prevIx==0)
        {
            lap++;
            if(crossedLine!=null)
            {
                crossedLine (gameObject);
            }
            numVisits=1;
        }
        if(human)
        {
            // check if our car is off the racing line
            float d2=cardist*Mathf.Sin(angle*Mathf.Deg2Rad);
            // compute how far from the centerline the car should be in this stage around this area
            float scale=Mathf.Lerp(cpi.CheckPoints[prevIx].transform.localScale.x,cpi.CheckPoints[nextIx].transform.localScale.x,progress/sectorlength)*5;
            if(d2>scale && outOfBounds!=null)     // are we too far from the racing line?
            {
                Debug.Log ("Too far from racing line rescue");
                // suggest a rescue position and update the side of checkpoint markers
                Vector3 p;
                Quaternion oris;
                GetRescueDetails(out p, out oris);
                outOfBounds(p, oris);
                this.enabled=false;
            }
        }
    }

    Quaternion RotationAroundYAxis(Quaternion rotation)
    {
        Vector3 euler=rotation.eulerAngles;
        euler.x = euler.z = 0f;
        euler.y+=180f;
        rotation.eulerAngles=euler;
        return rotation;
    }

    /// <summary>
    /// Gets the rescue position and orientation.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="ori">The orientation.</param>
    public void GetRescueDetails(out Vector3 pos,out Quaternion ori)
    {
        Debug.Log ("Suggest rescue to "+cpi.CheckPoints[prevIx].name);
        pos=Vector3.Lerp(cpi.CheckPoints[prevIx].transform.position,cpi.CheckPoints[nextIx].transform.position,.1f);
        // correct the checkplane sides
        nextSide=cpi.CheckPlanes[nextIx].GetSide(pos);
        prevSide=cpi.CheckPlanes[prevIx].GetSide(pos);
        RaycastHit hit;
        if(Physics.Raycast(pos,Vector3.down,out hit))
        {
            pos=hit.point;
        }
        ori=RotationAroundYAxis(Quaternion.LookRotation(pos-cpi.CheckPoints[nextIx].transform.position));
    }

}
