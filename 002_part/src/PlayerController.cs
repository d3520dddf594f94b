/*
 * Drives the player character as a per-frame state machine: Start installs NormalState and
 * launches Action, which each frame updates the aim blend values and then runs whichever State
 * coroutine stateFunc holds until it finishes. NormalState handles running, jumping and air
 * control, and hands off to ZipState through Grab when the boomerang sticks to a Grabbable object.
 * ZipState flies the body to the boomerang and then switches to GrabState, which waits for a
 * slingshot press to launch off. States change only by reassigning stateFunc, which takes effect
 * on the next Action pass. Wind pulls, hurt, death and despawn calls reset KinematicController
 * speeds and inertia alongside these states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
      #region "Definitions"
      public float accelaration;
      public float airAccelaration;
      /// <summary>
      /// Multiplies air acceleration when input points against the current horizontal speed, so
      /// turning around in the air is faster than speeding up.
      /// </summary>
      public float airDeccelarationFactor = 3;
      public float maxHorizontalAir;    
      [Range(0.0f,1.0f)]
      public float gravityDecayFactor = 0.3f;
      /// <summary>
      /// Seconds after take-off after which holding jump no longer extends the jump.
      /// </summary>
      public float ascendingMaxTime = 3.0f;
      public float zipSpeed = 30;
      /// <summary>
      /// A short downward raycast from this point sets the "ledge" animator flag.
      /// </summary>
      public Transform ledgeDetector;
      public LayerMask ground;
      private KinematicController kinController;
      private HealthSystem health;
      private Animator animator;
      private Controls controls;
      /// <summary>
      /// Time.time at take-off, compared against ascendingMaxTime.
      /// </summary>
      private float time;
      /// <summary>
      /// True from take-off until jump is released, the time limit passes or the character lands.
      /// </summary>
      private bool sustainJump;
      /// <summary>
      /// Each state is one coroutine pass that Action reruns, so a state that yields once lasts one
      /// frame.
      /// </summary>
      public delegate IEnumerator State();
      private State stateFunc;
      /// <summary>
      /// Blocks a new jump until the jump button has been released, so holding it through a landing
      /// does not jump again.
      /// </summary>
      private bool ignoreJumpStay;
      private Arm arm;
      /// <summary>
      /// Cycles 0, 1, 2 to pick among jump animations.
      /// </summary>
      private int jumpIndex;    
      #endregion

      void Awake()
      {
      		arm = GetComponentInChildren<Arm>();  		
      		kinController = GetComponent<KinematicController>() as KinematicController;
      		health = GetComponent<HealthSystem>();
      		// Starts invulnerable; only EnableAllInteractions turns godMode off.
      		health.godMode = true;
      		animator = GetComponent<Animator>();        
            controls = GetComponentInChildren<Controls>();   
      }

      void Start()
      {
      		stateFunc = NormalState;
      		StartCoroutine(Action());
      }

      private void DisableControls()
      {
      	 controls.enabled = false;
      }

      private void EnableControls()
      {
      	 controls.enabled = true;
      }

      public void DisableAllInteractions()
      {
      	 controls.enabled = false;
         kinController.enabled = false;
         arm.enabled = false;
      }

      public void Despawn()
      {
      	 animator.SetTrigger("despawn");
      	 DisableAllInteractions();
      }      

      public void UnDespawn()
      {
      	 // Restores movement with zeroed speed and inertia but leaves controls and arm off until
      	 // EnableAllInteractions runs.
      	 animator.SetBool("undespawn", true);  
      	 kinController.enabled = true;
      	 kinController.horizontalSpeed = 0;
      	 kinController.inertia = 0;
      	 kinController.verticalInertia = 0;	 	      
      }

      public void EnableAllInteractions()
      {
      	 health.godMode = false; 
	     NotificationCentre.PostNotification(null, StaticGlobals.EnableManualPause);
      	 controls.enabled = true;
         arm.enabled = true;
      }

      private IEnumerator Action()
      {        
           while(true){                
                 //apunto hacia arriba o hacia abajo?
                 float verticalPos = controls.verticalPosition;
                 // Vertical aim input takes priority; otherwise aim follows the boomerang, with x
                 // multiplied by the sign of horizontal speed so it is relative to the way the
                 // character moves. Mathf.Sign returns 1 for zero, so a stopped character uses
                 // boomerangDir.x unchanged.
                 if(verticalPos != 0){
                    animator.SetFloat("aimy", verticalPos);
                    animator.SetFloat("aimx", 0);
                 } else {
                 	//de lo contrario, a donde apunta el boomerang?
                 	Vector3 cursor = arm.boomerangDir;
                    animator.SetFloat("aimx", Mathf.Sign(kinController.horizontalSpeed) * cursor.x);
                    animator.SetFloat("aimy", cursor.y);                    
                 } 
                 // Waits for the state coroutine to finish before looping, so a stateFunc change
                 // made inside a state is picked up on the next pass.
                 yield return StartCoroutine(stateFunc());                                 
           }
      }

      private IEnumerator GrabState()
      {        

      		// Boomerang released: a slingshot press ends the grab with gravity restored. With a
      		// slingshot available it launches toward the boomerang and, unless hanging from a
      		// ceiling (stuckDir pointing down), sets horizontal speed to 20 × stuckDir.x; without
      		// one, a wall grab gives a hop one unit high and 10 × stuckDir.x. A ceiling grab
      		// without a slingshot simply drops.
      		if(!arm.isStuck)
      		{
      	   		if(controls.slingshotDown){
                    kinController.hasGravity = true;
                    animator.SetBool("stuck", false);
	            	stateFunc = NormalState;	            
                    	            
	            	if(arm.canSlingshot) {
	            		Slingshot();
	            		if(stuckDir != -Vector3.up)
  	            			kinController.horizontalSpeed = stuckDir.x * 20;	            		
	            	} else if(stuckDir != -Vector3.up) {    
	            	
	            			kinController.verticalSpeed = kinController.JumpHeight2Speed(1);
	            			kinController.horizontalSpeed = stuckDir.x * 10;
	            	}
         		} 

         	}
        	else  // seguimos agarrados a un cubo?
	        	// es un cubo agarrable?       
         		if(arm.Boomerang.transform.parent.CompareTag("Grabbable")){
         			Grab();
         		}else{
         			arm.CatchBoomerang();
         		}                

		    yield return null;
		    
      }

      public void AbortGrab()
      {
	        // Delegate equality compares target and method, so a fresh State wrapping the same
	        // method matches stateFunc. Only a grab or zip is aborted.
	        if(stateFunc == new State(GrabState) || stateFunc == new State(ZipState)){
	                kinController.horizontalSpeed = 0;
	                kinController.hasGravity = true;
	                animator.SetBool("stuck", false);
	                stateFunc = NormalState;
	        }
      }


      private IEnumerator NormalState () { 
          float h = controls.movementPosition; 
           
           if(!controls.jumpStay){
                ignoreJumpStay = false;
           }
           
           
          if(kinController.isGrounded)
          {
                          
                // Landing restores the slingshot that Slingshot uses up.
                arm.canSlingshot = true;                             
                	
          }
          
          // Priority each frame: slingshot, then grab of a stuck Grabbable boomerang, then ground
          // running, then air control; only one branch runs.
          if ((controls.slingshotDown && arm.canSlingshot && !arm.isStuck)){
          		Slingshot();           
          	                 
          } else if (arm.isStuck && arm.Boomerang.transform.parent.CompareTag("Grabbable")){

          		Grab();
          		
          		
          }else if(kinController.isGrounded){   
                sustainJump = false;
              // Mathf.Lerp clamps t to 1; with accelaration 10 at 0.02 s per frame, speed closes
              // 20 percent of the gap to runSpeed × input each frame.
              kinController.horizontalSpeed = Mathf.Lerp(kinController.horizontalSpeed, kinController.runSpeed * h, Time.deltaTime * accelaration);
          }else{
                if(sustainJump){
                      if(!controls.jumpStay || Time.time - time > ascendingMaxTime){
                          sustainJump = false;
                          ignoreJumpStay = true;
                      }
                }                        
                
                float finalAccelaration = Time.deltaTime * airAccelaration;
                
                if(Mathf.Sign(kinController.horizontalSpeed) != Mathf.Sign(h))
                     finalAccelaration *= airDeccelarationFactor;
                
                // Lerp(a, a + b, t) equals a + b·t, so this adds runSpeed × h × t. E.g. runSpeed
                // 10, full input, airAccelaration 5 at 0.02 s: t = 0.1, +1 per frame; against the
                // motion the default factor of 3 makes it −3. The clamp then caps speed at
                // ±maxHorizontalAir.
                kinController.horizontalSpeed = Mathf.Lerp(kinController.horizontalSpeed, kinController.horizontalSpeed + kinController.runSpeed * h, finalAccelaration);
                kinController.horizontalSpeed = Mathf.Clamp (kinController.horizontalSpeed, -maxHorizontalAir, maxHorizontalAir);
          
                if(controls.jumpStay && sustainJump){
                      kinController.verticalSpeed += kinController.gravity * (1 - gravityDecayFactor) * Time.deltaTime;
                }
          }

          // Checked after the movement branch, so a grounded frame can both run and take off.
          if(kinController.isGrounded && !ignoreJumpStay && controls.jumpStay){
                Utils.PlayOneShotSound ("event:/Slinki/PC01_jump", transform.position);                
                animator.SetInteger("jumpindex", jumpIndex);
                jumpIndex = (jumpIndex + 1) % 3;
                kinController.verticalSpeed = kinController.jump;
                sustainJump = true;
                ignoreJumpStay = true;
                time = Time.time;
          }
	
                       
			float moveSign = Mathf.Sign(kinController.horizontalSpeed);
                    // Turns only when moving faster than 0.01 and facing the other way; Slerp
                    // clamps t to 1, so 100 snaps to the new facing at once.
                    if (Mathf.Abs(kinController.horizontalSpeed) > 0.01f && Mathf.Sign(Vector3.Dot(transform.forward, Vector3.right)) != moveSign) {
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(moveSign * Vector3.right), 100);
       				}   
       				
       				
       				animator.SetBool("air", !kinController.isGrounded); 
       				animator.SetFloat("jump speed", kinController.verticalSpeed);
          			animator.SetFloat("speed", Mathf.Abs(kinController.horizontalSpeed));
          			// ledge is true when no ground-layer collider lies within 0.3 units below
          			// ledgeDetector.
          			animator.SetBool("ledge", !Physics.Raycast(ledgeDetector.position, Vector3.down, 0.3f, ground)); 
    		yield return null;
     
}

private IEnumerator ZipState()
{        
	// Target is the boomerang on the gameplay z plane, raised by 0.55.
	Vector3 zipDestination = arm.Boomerang.transform.position;
	zipDestination.z = KinematicController.zPlane;
	zipDestination.y += 0.55f;
	
	arm.Boomerang.ZipBoomerang();                
	
	// Stored for GrabState; arm.stuckDir must have a value here, since .Value throws otherwise.
	stuckDir = arm.stuckDir.Value;		
	
	transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Mathf.Sign(-stuckDir.x) * Vector3.right), 100);
	// One frame passes before the zip direction is measured.
	yield return null;
	
	Vector3 zipDir = (zipDestination - transform.position).normalized;
	
	animator.SetBool("stuck", true);
	animator.SetTrigger("slingshot");
	animator.SetFloat("slingx", Mathf.Abs(zipDir.x));
    animator.SetFloat("slingy", Mathf.Abs(zipDir.y));

    // Sets the transform directly at zipSpeed units per second, with gravity already off from
    // Grab; stops within 1.5 units, or when charge is held, which cancels the zip.
    while(Vector3.Distance(transform.position, zipDestination) >= 1.5f && !controls.chargeHeld){            
            
            transform.position += (zipDestination - transform.position).normalized * Time.deltaTime * zipSpeed;
            yield return null;            
    }   

    if(!controls.chargeHeld){    	
    	
    	// Ceiling: hang kinController.height below the boomerang. Wall: face the wall, wait a
    	// frame, then sit half a height below the target and one width out along stuckDir.
    	if(stuckDir == Vector3.down){
    		animator.SetTrigger("ceilstuck");
    		transform.position = arm.Boomerang.transform.position - Vector3.up * kinController.height;
    	}else{
    		animator.SetTrigger("wallstuck");
    		// Time.deltaTime × 100 reaches 1 at 100 fps or slower, completing the turn in one
    		// step.
    		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(-stuckDir), Time.deltaTime * 100);
    		yield return null;
    		transform.position = zipDestination - Vector3.up * kinController.height/2 + stuckDir * kinController.width;
    	}
    	
    	stateFunc = GrabState;
    } else{
    	
    	kinController.hasGravity = true;
        animator.SetBool("stuck", false);
        stateFunc = NormalState;
    }
    
    // Both outcomes restore the slingshot and recall the boomerang.
    arm.canSlingshot = true;
    arm.CatchBoomerang();

}

	   private void LightsOut()
	   {
	   	   NotificationCentre.PostNotification(null, StaticGlobals.FadeOutEvent);
	   }

	   private void PlayFinalSound()
	   {	   	   
	   	   Utils.PlayOneShotSound ("event:/Level/ZONE_fight", transform.position);
	   }

	   public void WindPull(float sign)
	   {
	        // Wind is ignored during a zip or grab. Each call starts a new Pulling and keeps only
	        // the latest in pulling for UnPull.
	        if(stateFunc != new State(ZipState) && stateFunc != new State(GrabState)){            
                   animator.SetBool("blown", true);                     
                   pulling = Pulling(sign);
        	  	   StartCoroutine(pulling);
	   	    }                 
	   }

	   	/// <summary>
	   	/// Set by ZipState from arm.stuckDir and read by GrabState; equals Vector3.down for a
	   	/// ceiling grab.
	   	/// </summary>
	   	private Vector3 stuckDir;
	   	private IEnumerator pulling;




	   /// <summary>
	   /// Each frame overrides unmutableInertia with a push of 1.4 × runSpeed on the ground or 3 ×
	   /// in the air, in the direction of sign; it ends with zero once a zip or grab starts.
	   /// </summary>
	   private IEnumerator Pulling(float sign) {
	   		 while(stateFunc != new State(ZipState)    && stateFunc != new State(GrabState))
	   		 {
	   		 		if(kinController.isGrounded){
	   		 			kinController.unmutableInertia = sign * kinController.runSpeed * 1.4f;
	   		 		}else{
	   		 			kinController.unmutableInertia = sign * kinController.runSpeed * 3.0f;
	   		 		}	   	 				   		 		
	   		 		yield return null;
	   		 }
	   		 kinController.unmutableInertia = 0;
	   }

	   public void UnPull()
	   {	
	   	  	kinController.unmutableInertia = 0;
	   		animator.SetBool("blown", false);
	   		if(pulling != null)
	   			StopCoroutine(pulling);
	   }

       private void Grab()
       {
       		
			// Clears all motion and gravity so ZipState alone moves the body; ZipState begins on
			// the next Action pass.
			kinController.inertia = 0;
			kinController.verticalInertia = 0;
			
			animator.SetFloat("speed", 0);

			kinController.horizontalSpeed = 0;
			kinController.verticalSpeed = 0;                    	
			stateFunc = ZipState;  
			kinController.hasGravity = false;
			animator.SetBool("air", false);
			
			Utils.PlayOneShotSound ("event:/Slinki/PC01_boomerang_slingshot", transform.position);
       }

       private void Slingshot()
       {
       		// Launch vector: offset to the boomerang capped at the cursor's maxVectorDistance, z
       		// dropped, x doubled, y turned from a height into take-off speed. E.g. offset (2, 3)
       		// under the cap gives horizontal 4 and vertical JumpHeight2Speed(3), signed upward.
       		Vector3 d = Vector3.ClampMagnitude(arm.Boomerang.transform.position - transform.position, LevelManager.Instance.Cursor.maxVectorDistance);
       		d.z = 0;
       		d.x *= 2;
       		d.y = Mathf.Sign(d.y) * kinController.JumpHeight2Speed(Mathf.Abs(d.y));       		
            animator.SetTrigger("slingshot");
       		
       		// Against the current motion, the launch replaces horizontal speed; with it, the
       		// launch adds on.
       		if(Mathf.Sign(kinController.horizontalSpeed) != Mathf.Sign(d.x))
       			kinController.horizontalSpeed = d.x;
       		else
            	kinController.horizontalSpeed += d.x;            
            
            kinController.verticalSpeed = d.y;
			// Normalized only for the animator blend values.
			d = d.normalized;
            animator.SetFloat("slingx", Mathf.Abs(d.x));
       		animator.SetFloat("slingy", Mathf.Abs(d.y));

            // Spent until landing or until a zip ends.
            arm.canSlingshot = false;
            arm.ReturnBoomerang();
            
            Utils.PlayOneShotSound ("event:/Slinki/PC01_boomerang_slingshot", transform.position);
        }

	   private void Die()
	   {
	   		// Also stops Action and with it the state machine; disabling this component afterwards
	   		// keeps Start from relaunching it.
	   		StopAllCoroutines();
	   		animator.SetBool("blown", false);
	   		if(pulling != null)
	   			StopCoroutine(pulling);
	   		NotificationCentre.PostNotification(this, StaticGlobals.SlinkiDeathStartEvent);
	   		controls.enabled = false;
	   		arm.enabled = false;
	   		ChangeHealth();
	   		this.enabled = false;
	   		kinController.unmutableInertia = 0;
	   		kinController.transport = null;
	   		kinController.hasGravity = false;
	   		kinController.horizontalSpeed = 0;
       		kinController.inertia = 0;
       		kinController.verticalInertia = 0;
	   	    animator.SetTrigger("die");	   	    
	   }

	   private void OnPostDeath()
	   {	   	    
	   	    // Posts the death-complete notification, apart from the death-start one posted by Die.
	   	    NotificationCentre.PostNotification(this, StaticGlobals.SlinkiDeathEvent);
	   }

       private void Hurt()
       {
       		// Drops any grab: controls on, boomerang recalled, gravity restored and state returned
       		// to NormalState through AbortGrab.
       		if(!controls.enabled) EnableControls();
       		animator.SetBool("stuck", false);
            arm.CatchBoomerang();
            kinController.hasGravity = true;            
            AbortGrab();
            animator.SetTrigger("hit");
            ChangeHealth();

       }
       
       private void ChangeHealth()
       {
       		// Posts health as floats under "currentHealth" and "maxHealth", with this component as
       		// sender.
       		NotificationCentre.PostNotification(this, StaticGlobals.SlinkiHealthChange, new Dictionary<string, object> {
       			{ "currentHealth", (float)health.currentHp },
       			{ "maxHealth", (float)health.maxHp }
       		});
       }
}
