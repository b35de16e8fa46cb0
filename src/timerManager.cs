using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Timers counted down in Update with Time.deltaTime. Ids start at 1, so 0 can mean "no timer".
/// Kept across scenes.
/// </summary>
public class timerManager : MonoBehaviour {
	public delegate void TimerCallback(int id, System.Object obj);

	class Timer {
		public int id;
		public float left;      //距下次触发的时间
		public float interval;  //重复间隔，只触发一次的为 -1
		public TimerCallback cb;
		public System.Object obj;
	}

	private static timerManager instance;
	int nextId = 1;
	List<Timer> timers = new List<Timer>();

	public static timerManager GetInstance(){
		if (instance == null) {
			GameObject go = new GameObject ();
			go.name = "timerManager";
			DontDestroyOnLoad (go);
			instance = go.AddComponent (typeof(timerManager)) as timerManager;
		}
		return instance;
	}

	/// <summary>
	/// Fires first after delay, then every interval, until cancelled.
	/// </summary>
	public int addTimer(float delay, float interval, TimerCallback cb){
		return add (delay, interval, cb, null);
	}

	/// <summary>
	/// Fires once after time and hands obj to the callback.
	/// </summary>
	public int addTimer(float time, TimerCallback cb, System.Object obj){
		return add (time, -1, cb, obj);
	}

	public void cancelTimer(int id){
		timers.RemoveAll (t => t.id == id);
	}

	int add(float delay, float interval, TimerCallback cb, System.Object obj){
		Timer t = new Timer ();
		t.id = nextId++;
		t.left = delay;
		t.interval = interval;
		t.cb = cb;
		t.obj = obj;
		timers.Add (t);
		return t.id;
	}

	void Update(){
		float dt = Time.deltaTime;
		//回调里可能增删计时器，所以遍历副本
		foreach (Timer t in timers.ToArray ()) {
			if (!timers.Contains (t)) {
				continue;
			}
			t.left -= dt;
			//留一点余量，避免浮点误差推迟一帧
			if (t.left > 0.0001f) {
				continue;
			}
			if (t.interval >= 0) {
				t.left = t.interval > 0 ? t.left + t.interval : 0;
			} else {
				timers.Remove (t);
			}
			if (t.cb != null) {
				t.cb (t.id, t.obj);
			}
		}
	}
}
