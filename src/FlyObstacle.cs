/*
 * Obstacle that moves along a fixed path chosen by moveType, offset from its base position, while
 * the hero is between 100 units before and 20 units past that position. Once it has moved and
 * leaves that window, or is hit, it stops until Reset. Start records the base position and spins
 * the first child for non-car types. Update calls Start once whenever isStartCalled is false,
 * which it is again after each Reset.
 */
using UnityEngine;
using DG.Tweening;

public class FlyObstacle : ColliderUnit
{
    public enum MoveObjType
    {
        Car,
        PlaneHigh,
        PlaneLow,
        Ball
    }

    public MoveObjType moveType=MoveObjType.Car;
	public float speed=1;
	
	private bool isOver;
	private bool isMoving;

    private Tweener tweener;
	private Vector3 pos;

    private bool isStartCalled;

    /// <summary>
    /// Rows are indexed by the moveType enum value, so the row order must match Car, PlaneHigh,
    /// PlaneLow, Ball. Each row lists offsets with z falling from 100 to -20, which Lerp relies on.
    /// </summary>
    private Vector3[][] points = new Vector3[][] { 
        new Vector3[]{   
            new Vector3(0,0,100),
            new Vector3(0,0,-20)},

        new Vector3[]{   
            new Vector3(0,30,100),
            new Vector3(0,4,10),
            new Vector3(0,1,0),
            new Vector3(0,1,-20)},

        new Vector3[]{ 
            new Vector3(0,10,100),
            new Vector3(0,0,40),
            new Vector3(0,0,-20)},

        new Vector3[]{ 
            new Vector3(0,0,100),
            new Vector3(0,0,-20)}
    };
    private float lerp_val=0;

    public override void Start()
    {
        base.Start();

        pos=self.position;

        if(self.childCount>0 && moveType!=MoveObjType.Car)
        {
            self.GetChild(0).DOKill();
            self.GetChild(0).transform.rotation = Quaternion.identity;

            if (moveType == MoveObjType.Ball)
            {
                // Ball spins around x at one turn per 0.4 × speed seconds; the plane types turn
                // around z once every 0.4 seconds.
                self.GetChild(0).DOLocalRotate(new Vector3(-360, 0, 0), 0.4f * speed, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
            }
            else
            {
                self.GetChild(0).DOLocalRotate(new Vector3(0, 0, -360), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
            }
        }
    }

    void Update()
	{
		if(!isOver)
		{
            if (!isStartCalled)
            {
                isStartCalled = true;
                this.Start();
            }
			float dist=pos.z-HeroAgent.heroPos.z;

            if (dist <= 100 && dist >= -20)
            {
                // Progress runs from 0 at dist 100 to 1 at dist -20. For example, dist 40 gives
                // 0.5 and, for Car, an offset z of 40, which is then scaled by speed.
                Vector3 tmp = Lerp(points[(int)moveType], ((100 - dist) / 120));
                self.position =pos+new Vector3(tmp.x,tmp.y,tmp.z*speed);

                isMoving = true;

            }
            else
            {
                if (isMoving)
                {
                    // It ends only after it has moved, so an obstacle first seen farther than 100
                    // units away keeps waiting.
                    isOver = true;
                }
                
            }
		}
       
	}

	public override void Reset()
	{
		base.Reset();
		isOver=false;
		isMoving=false;
		self.gameObject.SetActive(true);

		self.position=pos;
        isStartCalled = false;
	}

	public override void HitFly()
	{
		isOver=true;
		base.HitFly();
	}

	public override void Destroy()
	{
        if (tweener != null)
        {
            tweener.Kill(false);
        }

        self.gameObject.SetActive(false);
	}

    /// <summary>
    /// Maps lerp to a z across the row's span, finds the first point at or below that z, and
    /// interpolates from the point before it by the z fraction; lerp 0 or less returns the first
    /// point.
    /// </summary>
    private Vector3 Lerp(Vector3[] vals, float lerp)
    {
        if (vals.Length < 2)
        {
            return vals[0];
        }
        int i = 0;
        float pos = lerp * (vals[vals.Length-1].z - vals[0].z) + vals[0].z;
        for (; i < vals.Length; ++i)
        {
            if (vals[i].z <= pos)
                break;
        }
        if (i == 0)
        {
            return vals[0];
        }

        return Vector3.Lerp(vals[i - 1], vals[i], (pos-vals[i - 1].z) / (vals[i].z-vals[i - 1].z));
    }


}
