/*
 * Moves the attached camera through two short effects, a random shake and a sine-shaped push-back.
 * It also handles the Escape key to quit or go back to the menu scene, fits the main camera's
 * viewport to the screen aspect, and starts and stops the analytics and ad services. mf_PushBack
 * and mf_TriggerCameraShake only set state, and Update moves the camera forward each frame. Both
 * effects share originPosition, which is captured only when no effect is running or pending, so
 * overlapping calls still return the camera to where the first one began. When a shake finishes,
 * the camera snaps back on the next frame, and neither effect moves it during that frame.
 */
using UnityEngine;

public class CameraUtilities : MonoBehaviour {

		private Vector3 mv_vec3StartScenePosition; 
	
		private Vector3 originPosition;
		private Quaternion originRotation;
		private float shake_decay;
		private float shake_intensity;
		private Vector3 currentPosition;			

		private bool mv_bPushBack=false;
		private Vector3 mv_vec3PushBackDirection = new Vector3(-1f,0f,0f);
		/// <summary>
		/// Phase of the push-back in radians. It grows by 20 per second and ends the effect near
		/// pi, so one push-back lasts about 0.157 seconds.
		/// </summary>
		private float mv_fCosAngle=0f;
		private float mv_fPushBackTime=0f;
		private Vector3 mv_vec3Direction = new Vector3(0f,0f,0f);
		private float mv_fAngleDirection=0f;

		private bool mv_bWasShaking = false;

		/// <summary>
		/// Set when a shake ends. The next Update restores originPosition and skips both effects
		/// for that frame.
		/// </summary>
		private bool mv_bBackToOriginalPosition = false;


		// Use this for initialization
		void Start () {

			mf_SetCameraAspectRatio();
			shake_intensity = 0f;
			shake_decay = 0f;

			mv_vec3StartScenePosition = this.transform.position; 

				FlurryAgent.onStartSession ();
				VungleAds.StartVungleAds();
				VungleAds.StartAdmobAds();
				FlurryAds.StartFlurryAds();
		}

		void OnApplicationQuit()
		{
				FlurryAgent.onEndSession ();
		}

		void OnApplicationPause(bool pauseStatus)
		{
				// Going to the background ends the analytics session and pauses ads. Coming back
				// only resumes ads.
				if (pauseStatus) 
				{
						FlurryAgent.onEndSession ();
						VungleAds.PauseVungle();
				} 
				else 
				{
						VungleAds.ResumeVungle();
				}
		}
	
		// Update is called once per frame
		void Update () {

			
				if(mv_bBackToOriginalPosition)
				{
					this.transform.position = originPosition;
					mv_bBackToOriginalPosition = false;
				}
				else
				{
						// Shake Animation Code
						if(mv_bWasShaking)
						{
							if(shake_intensity > 0)
							{
									// Each frame picks a fresh random offset from originPosition
									// rather than from the last frame's position, so the shake
									// stays centred. With the defaults 0.004 and 0.00005,
									// intensity falls linearly to zero in 80 seconds.
									this.transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
									shake_intensity -= shake_decay * Time.deltaTime;
							}
							else
							{
									shake_intensity = 0f;
									shake_decay = 0;
									mv_bBackToOriginalPosition = true;
									mv_vec3Direction = this.transform.position - originPosition;
									mv_bWasShaking = false;

							}
						}
						// Push Back Animation Code
						if(mv_bPushBack)
						{
							
								// Speed follows sin(phase), rising and then falling back to zero
								// over half a cycle. Total travel is about 2/20 = 0.1 units along
								// the push direction before the final snap back.
								this.transform.position-= mv_vec3PushBackDirection * Mathf.Sin(mv_fCosAngle) * Time.deltaTime;
								mv_fCosAngle+= 20f  * Time.deltaTime;
								mv_fPushBackTime+=Time.deltaTime;

								if(mv_fCosAngle>= 3.14158f)
								{
										mv_fPushBackTime = 0;
										mv_bPushBack = false;
										this.transform.position = originPosition;
								}		
						}
				}
				


				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) 
				{
						if (Input.GetKeyDown(KeyCode.Escape)) 
						{
								mv_bWasShaking = false;
								mv_bPushBack = false;
								// Restores normal time so the next scene does not start paused or
								// slowed.
								Time.timeScale = 1f;
								
								// Escape on scene index 0 quits the app, and on any other scene it
								// returns to the menu.
								if(Application.loadedLevel == 0)
								{
										Application.Quit ();
								}
								else
								{

														Camera.main.GetComponent<DontDestroyBetweenScene>().mf_FadeOutMusic();
														Application.LoadLevel("MenuTest");

						                                GameObject Gameover = GameObject.FindGameObjectWithTag("ShieldGUI");
						                                ShieldGUI GOcommand = Gameover.GetComponent<ShieldGUI>();
						                                GOcommand.mf_TriggerGameOver();
														
														GameData GameDataStorage = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

														// If the camera was swapped to the far side, this
														// mirrors z and turns it 180 degrees about world up
														// to undo the swap. It then clears the flag and
														// hides whichever tagged GUI and effect objects are
														// present.
														if(GameDataStorage.mf_StateOfCamera())
														{
																Vector3 temp = Camera.main.transform.position;
																temp.z *= -1;

																Camera.main.transform.position = temp; 

								                                Camera.main.transform.Rotate(0f, 180f, 0f, Space.World);
														GameDataStorage.mf_SetCameraSwapped(false);
								                                GameObject TheGUI;
	
								                                TheGUI = GameObject.FindGameObjectWithTag("TutorialGUI");
								                                if(TheGUI != null)
								                                {
								                                        TheGUI.SetActive(false);    
								                                }
								                                TheGUI = GameObject.FindGameObjectWithTag("GameGUI");
                                								if(TheGUI != null)
								                                {
                                        						TheGUI.SetActive(false);    
								                                }
								                                TheGUI = GameObject.FindGameObjectWithTag("GUI");
								                                if(TheGUI != null)
								                                {
								                                        TheGUI.SetActive(false);   
								                                }
								                                TheGUI = GameObject.FindGameObjectWithTag("ParticleSmoke");
								                                if(TheGUI != null)
								                                {
								                                        TheGUI.SetActive(false);  
								                                }   	
									                            TheGUI = GameObject.FindGameObjectWithTag("ShareGUI");
									                            if(TheGUI != null)
										                        {
											                            TheGUI.SetActive(false);  
								                                }
								                                                 
														} 
														

										return;
								}
						}
				}



		}

		/// <summary>
		/// fAngle is in degrees and rotates the push direction about z, starting from +x. An angle
		/// of 0 moves the camera toward -x and 90 toward -y. Calling this again while a push-back
		/// is running restarts the phase but keeps the first originPosition.
		/// </summary>
		public void mf_PushBack(float fAngle = 0f)
		{
				if(!mv_bPushBack && !mv_bWasShaking && !mv_bBackToOriginalPosition)
						originPosition = this.transform.position;

				mv_bPushBack = true;
				mv_fPushBackTime = 0;
				mv_fCosAngle = 0f;
				mv_fAngleDirection = fAngle;
				mv_vec3PushBackDirection = Quaternion.AngleAxis(mv_fAngleDirection,Vector3.forward) * Vector3.right;
		}

		public void mf_TriggerCameraShake(float fShakeIntensity = 0.004f, float fShakeDecay = 0.00005f)
		{
				if(!mv_bPushBack && !mv_bWasShaking && !mv_bBackToOriginalPosition)
						originPosition = this.transform.position;
				

				// A shake that is already running is not restarted or strengthened by a second
				// call.
				if(!mv_bWasShaking)
				{
						shake_intensity = fShakeIntensity;
						shake_decay = fShakeDecay;		
						mv_bWasShaking = true;
				}

				
		}


		/// <summary>
		/// Chooses a viewport rect by matching the main camera's aspect, within 0.01, against the
		/// listed values. Any other aspect gets the last rect.
		/// </summary>
		public void mf_SetCameraAspectRatio()
		{
				if(Mathf.Abs(Camera.main.aspect - 1.33333f) < 0.01f)
				{
						Camera.main.rect = new Rect(0f,0.15f,1.02f,0.72f); 
				}
				else if(Mathf.Abs(Camera.main.aspect - 1.7f) < 0.01f)
				{
						Camera.main.rect = new Rect(0f,0.09f,1f,0.86f); 
				}
				else if(Mathf.Abs(Camera.main.aspect - 1.5f) < 0.01f
				        ||Mathf.Abs(Camera.main.aspect - 1.6f) < 0.01f  )
				{
						Camera.main.rect = new Rect(0f,0.1f,2.86f,0.81f); 
			
				}
				else
						Camera.main.rect = new Rect(0f,0f,1f,2.89f); 

		
		} 




		 
	public void Awake()
	{

		Debug.Log("Immersive mode!!!");

	}

}
