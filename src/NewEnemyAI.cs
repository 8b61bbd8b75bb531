/*
 * Runs one enemy soldier as a per-frame state machine over Status. The patrol states walk a
 * NavMeshAgent between petrolpoints. The runtohide and changeingposition states move the enemy to
 * a point and then switch it to firing. Firing turns the enemy toward the player and spawns
 * bullets on a random timer, and hiding crouches for a while before going back to firing. Once
 * more than three shots have been fired, the enemy hides. The first time any object tagged Bullet
 * exists, a coroutine switches the enemy to runtohide. Each state sets the animation name that is
 * played at the top of Update and resizes the box collider for a standing or crouched pose.
 */
using UnityEngine;
using System.Collections;
public class NewEnemyAI : MonoBehaviour 
{
	 public enum Status{firing,hiding,changeingposition,idel,runtohide,petrol,holdingcaptive,relaxedpetrol}
	 /// <summary>
	 /// Waypoints shared by the patrol states and changeingposition; every path through the code
	 /// indexes this array with currentindex.
	 /// </summary>
	 public GameObject []petrolpoints;
	 public int currentindex,previousindex;
	 public Status cruttentStatus;
	 string currentanimation;
	 public string targettag;
	 bool dead,pointchange;
	 /// <summary>
	 /// Accumulators: timer paces shots while firing and timer1 sets how long the enemy stays in
	 /// hiding.
	 /// </summary>
	 float timer=0,timer1=0,timer2=0,hidingtimer = 0;
	 public GameObject player,hidingpoint;
	 public bool flag2;
	 public float ideltimer;
	public float standwhilepetroltime;
	public bool flag;

	public int shotfired;
	public float firingrate;
	public GameObject firingpositionmain;
	public GameObject firingposition,bullet;
	/// <summary>
	/// Maximum random deviation, in degrees, added to each shot on the x and y axes.
	/// </summary>
	public float accuracy;
	void Start ()
	{
		// The player is found by the tag set in targettag; the firing state and fireray both rely
		// on it being found.
		player=GameObject.FindGameObjectWithTag(targettag);
		if (transform.name=="commander"){
			currentanimation="Move_Walk225";
		}
		else{
			currentanimation="CrouchRun";
		}

		// Patrol states need a first destination here; later destinations are set only after the
		// enemy arrives within 1 unit of a point.
		if (cruttentStatus==Status.petrol || cruttentStatus==Status.relaxedpetrol)
		{
			gameObject.GetComponent<NavMeshAgent>().SetDestination(petrolpoints[currentindex].transform.position);
		}
	}
	// Update is called once per frame
	void Update () 
	{	
		if (!dead)
		{
			animation.Play(currentanimation);
			// The state blocks are separate ifs, so a switch made in an earlier block, such as
			// arriving and becoming firing, is handled by later blocks in the same frame.
			if(cruttentStatus==Status.changeingposition)
			{
				gameObject.GetComponent<NavMeshAgent>().enabled = true;
				// pointchange makes the new point be picked once per reposition; hiding and the
				// shot-count reset clear it again.
				if (!pointchange)
				{
					pointchange = true;
					currentanimation="CrouchRun";
					// Crouched collider dimensions, also used by runtohide and hiding; firing
					// switches to a taller box.
					gameObject.GetComponent<BoxCollider>().center = new Vector3(0,0.5f,0.15f);
					gameObject.GetComponent<BoxCollider>().size = new Vector3(0.63f,1f,0.79f);
					// Rerolls until the new index differs from the previous point, unless there is only one.
					while (currentindex == previousindex && petrolpoints.Length > 1)
					{
						currentindex = Random.Range(0, petrolpoints.Length);
					}
					previousindex = currentindex;
					gameObject.GetComponent<NavMeshAgent>().SetDestination(petrolpoints[currentindex].transform.position);
				}
				if(Vector3.Distance(transform.position,petrolpoints[currentindex].transform.position) < 1)
				{
					cruttentStatus=Status.firing;
				}
			}
			if(cruttentStatus==Status.petrol)
			{
				gameObject.GetComponent<NavMeshAgent>().enabled = true;
				if (transform.name=="commander")
				{
					currentanimation="Move_Walk225";
				}
				else{
					currentanimation="RelaxedWalk";
				}
				gameObject.GetComponent<NavMeshAgent>().speed = 1;
				// Plain patrol loops through the points in order, wrapping to index 0 after the
				// last one; for example, with 3 points the order is 0, 1, 2, 0.
				if(Vector3.Distance(transform.position,petrolpoints[currentindex].transform.position) < 1)
				{
					currentindex++;
					if(currentindex >= petrolpoints.Length)
					{
						currentindex = 0;
					}
					gameObject.GetComponent<NavMeshAgent>().SetDestination(petrolpoints[currentindex].transform.position);
				}
			}
			if(cruttentStatus==Status.relaxedpetrol)
			{
				if(Vector3.Distance(transform.position,petrolpoints[currentindex].transform.position) < 1)
				{
					// Arriving at point 1 stops the agent so the enemy idles there; every other
					// point is passed through while walking.
					if(currentindex==1)
					{
						currentanimation="Idle";
						gameObject.GetComponent<NavMeshAgent>().enabled=false;
						flag2=true;
					}
					else{
						currentanimation="RelaxedWalk";
					}
					currentindex++;
					if(currentindex >= petrolpoints.Length)
					{
						currentindex = 0;
					}
					// When the agent has just been disabled at point 1, the next destination is
					// set only after the idle wait ends.
					if(gameObject.GetComponent<NavMeshAgent>().enabled)
					{
						gameObject.GetComponent<NavMeshAgent>().SetDestination(petrolpoints[currentindex].transform.position);
					}
				}
				if(flag2)
				{
					ideltimer+=Time.deltaTime;
					// After standwhilepetroltime seconds the agent is re-enabled and sent to the
					// index that was advanced on arrival.
					if(ideltimer>=standwhilepetroltime)
					{
						ideltimer=0;
						gameObject.GetComponent<NavMeshAgent>().enabled=true;
						flag2=false;
						currentanimation="RelaxedWalk";
						if(gameObject.GetComponent<NavMeshAgent>().enabled)
						{
							gameObject.GetComponent<NavMeshAgent>().SetDestination(petrolpoints[currentindex].transform.position);
						}

					}
				}
			}
			if (cruttentStatus==Status.idel)
			{
				currentanimation = "Idle";
				gameObject.GetComponent<NavMeshAgent>().enabled = false;
			}
			if (cruttentStatus==Status.holdingcaptive)
			{
				currentanimation="Standing";
			}
			if (cruttentStatus==Status.runtohide)
			{
				gameObject.GetComponent<NavMeshAgent>().enabled = true;
				if (transform.name=="commander"){
					currentanimation="Move_Sprint450";
					gameObject.GetComponent<NavMeshAgent>().speed=5;
				}
				else{
					currentanimation="CrouchRun";
					gameObject.GetComponent<NavMeshAgent>().speed=3;
				}
				gameObject.GetComponent<BoxCollider>().center= new Vector3(0,0.5f,0.15f);
				gameObject.GetComponent<BoxCollider>().size=new Vector3(0.63f,1f,0.79f);
				gameObject.GetComponent<NavMeshAgent>().SetDestination(hidingpoint.transform.position);
				// The destination is re-sent every frame; within 1 unit the enemy starts firing in
				// the same frame.
				if(Vector3.Distance(transform.position,hidingpoint.transform.position) < 1)
				{
					cruttentStatus=Status.firing;
				}
			}
			if (cruttentStatus==Status.firing)
			{
				gameObject.GetComponent<BoxCollider>().center=new Vector3(0.11f,0.77f,0.02f);
				gameObject.GetComponent<BoxCollider>().size=new Vector3(0.52f,1.62f,0.36f);
				currentanimation="StandingFire";
				var lookPos=player.transform.position - transform.position;
				lookPos.y=0;
				// The rotation step allowed per frame is Time.time*2 degrees, so it grows with
				// play time; at 10 seconds it is up to 20 degrees per frame.
				transform.rotation=Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(lookPos),Time.time *2);
				timer+=Time.deltaTime;
				// The integer overload of Random.Range excludes its upper bound, so the threshold
				// is a new value from 6 to 9 on each frame.
				if(timer>Random.Range(6,10))
				{
					timer=0;
					fireray();
				}
			}
			if (cruttentStatus==Status.hiding)
			{
				currentanimation="Crouch";
				gameObject.GetComponent<BoxCollider>().center= new Vector3(0,0.5f,0.15f);
				gameObject.GetComponent<BoxCollider>().size=new Vector3(0.63f,1f,0.79f);
				timer1 += Time.deltaTime;
				// The component check comes first, so enemies without an AudioSource skip the
				// sound.
				if (gameObject.GetComponent<AudioSource>() != null && !audio.isPlaying)
				{
					audio.Play();
				}
				// This picks 4 or 5 on each frame, so the time spent hiding varies a little.
				if (timer1 > Random.Range(4, 6)) 
				{
					timer1 = 0;
					cruttentStatus=Status.firing;
					pointchange = false;
				}
			}
			// This check comes after the state blocks, so the fourth shot sends the enemy into
			// hiding on the same frame.
			if (shotfired>3)
			{
				shotfired=0;
				cruttentStatus = Status.hiding;
				pointchange = false;
			}
			// flag is set as soon as the coroutine starts, and no shown code clears it, so each
			// enemy reacts to the first bullet only once.
			if(GameObject.FindGameObjectWithTag("Bullet")!=null)
			{
				if(!flag)
				{
					StartCoroutine(delaytochangestate());
					flag=true;
				}
			}
		}   
	}
	IEnumerator delaytochangestate()
	{
		yield return new WaitForSeconds(1.0f);
		// This overrides whatever state the enemy is in one second after the bullet is seen.
		cruttentStatus = Status.runtohide;
	}


	/// <summary>
	/// The parent aims at the player, then the child firing point gets a random tilt within
	/// accuracy. The bullet spawns with that rotation, and the child's local rotation is then reset
	/// so the tilts do not add up over shots.
	/// </summary>
	public void fireray()
	{
		shotfired++;
		firingpositionmain.transform.LookAt(player.transform);
		firingposition.transform.Rotate(Random.Range(-accuracy,accuracy),Random.Range(-accuracy,accuracy), 0);
		Instantiate(bullet,firingposition.transform.position,firingposition.transform.rotation);
		firingposition.transform.localEulerAngles=new Vector3(0,0,0);
	}
}
