/*
 * Keeps the attached plane Distance units in front of a camera, facing it and scaled to the
 * tex_width by tex_height aspect. adjust_width chooses whether the view's width or height sets
 * that scale. Update repeats the placement whenever the screen size changes while the renderer is
 * enabled.
 */
using UnityEngine;

public class PlanePut : MonoBehaviour
{
	public float Distance = 50f;
	public MeshRenderer mesh_renderer;
	public Camera camera_obj;						//need to be sure, is the same camera
	public int _last_screen_width;
	public int _last_screen_height;
	public int tex_width = 640;						//need to have the size of the video reproducer video from start to the aspect ratio
	public int tex_height = 480;
	public bool adjust_width = true;			//true is width, false is height
	
	void Awake(){
		if(camera_obj == null) camera_obj = this.transform.parent.camera;
		mesh_renderer = this.GetComponent<MeshRenderer>();
	}
	
	public void putInFront(){
		Quaternion rot = camera_obj.transform.rotation;
		Vector3 direction = new Vector3(0,0,1);
		direction = rot * direction;
		direction.Scale(new Vector3(Distance,Distance,Distance));
		direction = direction + camera_obj.transform.position;
		this.transform.position = direction;
		this.transform.rotation = camera_obj.transform.rotation;
		this.transform.Rotate(-Vector3.right * 90);
		this.transform.Rotate(-Vector3.up * 180);
		this.scale();
	}

	void scale(){
		float width,height;
		if(adjust_width){
			// Distance*tan(fov/2) is half the visible height; with Distance 50, fov 60 and aspect
			// 16/9 this gives 28.87*1.778/5 ≈ 10.26, and height 10.26*480/640 ≈ 7.70.
			width = Distance * Mathf.Tan(camera_obj.fieldOfView*Mathf.Deg2Rad/2)/(5/camera_obj.aspect);
			height = width*(System.Convert.ToSingle(tex_height)/System.Convert.ToSingle(tex_width));
		}else{
			height = Distance * Mathf.Tan(camera_obj.fieldOfView*Mathf.Deg2Rad/2)/5;
			width = height*(System.Convert.ToSingle(tex_width)/System.Convert.ToSingle(tex_height));
		}
		this.transform.localScale = new Vector3(width,0,height);
	}

	void Update(){
		if(mesh_renderer.enabled){
			// The stored sizes start at 0 unless set in the Inspector, so the first Update with
			// the renderer enabled places the plane.
			if(_last_screen_width!=Screen.width || _last_screen_height!= Screen.height){
				_last_screen_width = Screen.width;
				_last_screen_height = Screen.height;
				this.putInFront();
			}
		}
	}
	
}
