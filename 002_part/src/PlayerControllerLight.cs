/*
 * A reduced player controller with only running and jumping: Start launches Action, which reruns
 * the NormalState coroutine held in stateFunc, one pass per frame. NormalState follows the same
 * ground, air and sustained-jump rules as PlayerController's, without boomerang, slingshot, grab
 * or aim handling.
 */
using UnityEngine;
using System.Collections;

public class PlayerControllerLight : MonoBehaviour
{
      #region "Definitions"
      public float accelaration;
      public float airAccelaration;
      public float airDeccelarationFactor = 3;
      public float maxHorizontalAir;    
      [Range(0.0f,1.0f)]
      public float gravityDecayFactor = 0.3f;
      public float ascendingMaxTime = 3.0f;
      public Transform ledgeDetector;
      public LayerMask ground;
      private KinematicController kinController;
      private Animator animator;
      private Controls controls; 
      private float time;
      private bool sustainJump;
      public delegate IEnumerator State();
      private State stateFunc;
      /// <summary>
      /// Blocks a new jump until the jump button has been released.
      /// </summary>
      private bool ignoreJumpStay;
      private int jumpIndex;
      #endregion
      void Start()
      {            
            kinController = GetComponent<KinematicController>() as KinematicController;            
            animator = GetComponent<Animator>();        
            controls = GetComponentInChildren<Controls>();  
            // stateFunc is assigned only here, so NormalState runs every frame.
            stateFunc = NormalState;
            StartCoroutine(Action());
      }

      private IEnumerator Action()
      {
           while(true){                                                                            
                 yield return StartCoroutine(stateFunc());                                 
           }
      }
      /// <summary>
      /// EnableAllInteractions turns controls back on but not KinematicController.
      /// </summary>
      public void DisableAllInteractions()
      {
      	 controls.enabled = false;
         kinController.enabled = false;
      }


      public void Despawn()
      {
      	 animator.SetTrigger("despawn");
      	 DisableAllInteractions();
      }

      public void EnableAllInteractions()
      {
      	 controls.enabled = true;      	 
      }

      private IEnumerator NormalState () { 
          
       
          // Animator values come from the previous frame's motion, before this frame's update. The
          // ledge raycast has no layer mask, so any collider within 0.3 units counts.
          animator.SetBool("air", !kinController.isGrounded); 
       	  animator.SetFloat("jump speed", kinController.verticalSpeed);
          animator.SetFloat("speed", Mathf.Abs(kinController.horizontalSpeed));
          animator.SetBool("ledge", !Physics.Raycast(ledgeDetector.position, Vector3.down, 0.3f)); 
          float h = controls.movementPosition; 

          if(!controls.jumpStay){
                ignoreJumpStay = false;
          }
          
          if(kinController.isGrounded)
          {
          	  sustainJump = false;
              // Lerp clamps t to 1, closing a fraction deltaTime × accelaration of the gap to
              // runSpeed × input each frame.
              kinController.horizontalSpeed = Mathf.Lerp(kinController.horizontalSpeed, kinController.runSpeed * h, Time.deltaTime * accelaration);
          }else{

                if(sustainJump){
                      // The sustained jump ends on release or after ascendingMaxTime seconds since
                      // take-off.
                      if(!controls.jumpStay || Time.time - time > ascendingMaxTime){
                          sustainJump = false;
                          ignoreJumpStay = true;
                      }
                }                        
                
                float finalAccelaration = Time.deltaTime * airAccelaration;
                
                if(Mathf.Sign(kinController.horizontalSpeed) != Mathf.Sign(h))
                     finalAccelaration *= airDeccelarationFactor;
                
                // Adds runSpeed × h × airAccelaration × deltaTime, tripled by the default factor
                // against the motion, then clamped to ±maxHorizontalAir.
                kinController.horizontalSpeed = Mathf.Lerp(kinController.horizontalSpeed, kinController.horizontalSpeed + kinController.runSpeed * h, finalAccelaration);
                kinController.horizontalSpeed = Mathf.Clamp (kinController.horizontalSpeed, -maxHorizontalAir, maxHorizontalAir);
          
                if(controls.jumpStay && sustainJump){
                      // The extra term is gravity × (1 − gravityDecayFactor), e.g. 0.7 × gravity
                      // with the default.
                      kinController.verticalSpeed += kinController.gravity * (1 - gravityDecayFactor) * Time.deltaTime;
                }
          }

          // Runs after movement and needs jump released since the last take-off; jumpindex cycles
          // 0, 1, 2.
          if(kinController.isGrounded && !ignoreJumpStay && controls.jumpStay){
                Utils.PlayOneShotSound ("event:/Slinki/PC01_jump", transform.position);
                kinController.verticalSpeed = kinController.jump;
                animator.SetInteger("jumpindex", jumpIndex);
                jumpIndex = (jumpIndex + 1) % 3;
                sustainJump = true;
                ignoreJumpStay = true;
                time = Time.time;
          }
	
                       
			float moveSign = Mathf.Sign(kinController.horizontalSpeed);
                    if (Mathf.Abs(kinController.horizontalSpeed) > 0.01f && Mathf.Sign(Vector3.Dot(transform.forward, Vector3.right)) != moveSign) {
                        // t = deltaTime × 100 reaches 1 at 100 fps or slower, so the turn is
                        // immediate then and partial at higher frame rates.
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(moveSign * Vector3.right), Time.deltaTime * 100);
       				}   

    		yield return null;
     
}


        

}
