// Stand-in for iTween, the tweening script a Unity project carries. Only what the game calls:
// Hash, FadeTo (the alpha of the target's GUITexture colour), ScaleTo (localScale x and y) and
// Stop. A tween runs over the frames for its "time", sends "onupdate" to the target each frame
// and "oncomplete" at the end, by name.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool mFade;
	float mTime;
	float mElapsed;
	Vector3 mFrom;
	Vector3 mTo;
	string mOnUpdate;
	string mOnComplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		float alpha = target.guiTexture.color.a;
		Launch(target, args, true, new Vector3(alpha, 0f, 0f), new Vector3(Arg(args, "alpha", alpha), 0f, 0f));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 scale = target.transform.localScale;
		Launch(target, args, false, scale, new Vector3(Arg(args, "x", scale.x), Arg(args, "y", scale.y), scale.z));
	}

	public static void Stop(GameObject target)
	{
		iTween tween;
		while ((tween = target.GetComponent<iTween>()) != null)
		{
			tween.mDestroyed = true;
			target.mComponents.Remove(tween);
		}
	}

	static float Arg(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
	}

	static void Launch(GameObject target, Hashtable args, bool fade, Vector3 from, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.mFade = fade;
		tween.mFrom = from;
		tween.mTo = to;
		tween.mTime = Arg(args, "time", 1f);
		tween.mOnUpdate = args["onupdate"] as string;
		tween.mOnComplete = args["oncomplete"] as string;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		float t = (mTime <= 0f || mElapsed >= mTime) ? 1f : mElapsed / mTime;
		Vector3 now = mFrom + (mTo - mFrom) * t;
		if (mFade)
		{
			Color c = guiTexture.color;
			c.a = now.x;
			guiTexture.color = c;
		}
		else
		{
			transform.localScale = now;
		}
		if (mOnUpdate != null) gameObject.SendMessage(mOnUpdate);
		if (t >= 1f && this)
		{
			Destroy(this);
			if (mOnComplete != null) gameObject.SendMessage(mOnComplete);
		}
	}
}
