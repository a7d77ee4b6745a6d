/*
 * Walks a list of points by index, either wrapping around or bouncing at the ends. getNextPoint
 * steps in the current direction, which starts as moveDown.
 */
using UnityEngine;
using System.Collections.Generic;

public class FakeTweenPath : MonoBehaviour {

	public List<Transform> tweenPoints;

	public bool moveDown = false;
	public bool loop = false;

	private bool directionDown = false;


	void Start(){
		directionDown = moveDown;
	}

	public int getNearestPoint(Vector3 fromPoint){
		float minDistance = 1000000000;
		float curDistance = 0;
		int returnValue = -1;

		for(int i = 0; i<tweenPoints.Count; i++){
			curDistance = (tweenPoints[i].position - fromPoint).sqrMagnitude;
			if(curDistance < minDistance){
				minDistance = curDistance;
				returnValue = i;
			}
		}

		return returnValue;
	}

	public Vector3 getPoint(int pt){
		return tweenPoints[pt].position;
	}

	public int getNextPoint(int pt){

		if(directionDown){
			pt --;
		} else {
			pt ++;
		}

		if(pt >= tweenPoints.Count){
			if(loop){
				pt = 0;
			} else {
				// Bouncing past the end goes back two: with 4 points, index 4 becomes 2 and the
				// direction turns down.
				pt = pt - 2;
				directionDown = true;
			}
		} else if(pt < 0){
			if(loop){
				pt = tweenPoints.Count - 1;
			} else {
				pt = 1;
				directionDown = false;
			}
		}
		return pt;
	}
}
