/*
 * Event arguments that carry a finished animation's type and ID, fixed when the object is built.
 */
using UnityEngine;
using System;

//课程动画结束的参数
public class animationFin : EventArgs {

	private string _type;
	private int _id;
	public animationFin(string type,int id){
		_type = type;
		_id = id;
	}

	public string TYPE{
		get{ return _type; }
	}

	public int ID{
		get{ return _id; }
	}
}
