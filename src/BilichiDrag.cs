/*
 * Lets NGUI widgets be dragged on screen: either one of two horizontal end handles, or a body that
 * carries both handles with it. OnPress sets up a camera-facing plane through the touched point
 * and records that point. For an end handle it also enlarges the handle and shows a magnifier.
 * OnDrag casts each touch onto that plane and clamps the result so the widget stays on screen,
 * then moves the target. Handle moves re-centre and resize the shared image between the two
 * handles. On release the magnifier and helpers are hidden, and a handle reports its position as a
 * "x_y" string in reference-screen units.
 */
using UnityEngine;

public class BilichiDrag : MonoBehaviour
{
		/// <summary>
		/// Assigned to this object's own transform in OnPress, so OnDrag relies on a press having
		/// come first.
		/// </summary>
		public Transform target;
		Plane referencePlane;
		bool isPressed;
		/// <summary>
		/// Per-axis multiplier on movement, applied in the target's local axes; for example,
		/// (1,0,1) would cancel local y movement.
		/// </summary>
		public Vector3 scale = Vector3.one;
		/// <summary>
		/// Last world point hit on referencePlane; each drag frame's offset is the new hit minus
		/// this value.
		/// </summary>
		Vector3 mLastPos = Vector3.zero;
		private Vector2 n_pos;
		void OnPress (bool pressed)
		{
				isPressed = pressed;
				
				if (pressed) {
						mLastPos = UICamera.lastHit.point;
						var cameraTransform = UICamera.currentCamera.transform;
						// rotation * back is the camera's reverse forward vector, so the plane
						// faces the camera and passes through the touched point.
						referencePlane = new Plane (cameraTransform.rotation * Vector3.back, mLastPos);
						target = transform;
						if (name.Contains ("LeftDragPoint")) {
								GetComponent<UISprite> ().GetComponent<UIWidget> ().width = 50;
								GetComponent<UISprite> ().GetComponent<UIWidget> ().height = 50;
								DrawRoomScript.drawRoomScript.magnifierObj.SetActive (true);
							
								DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = this.transform.parent;
								DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 40, -200);
								DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3 (1, 1, 1);
								DragPoingOrWall.current.SetMagnifyCamera ();
						} else if (name.Contains ("RightDragPoint")) {
								GetComponent<UISprite> ().GetComponent<UIWidget> ().width = 50;
								GetComponent<UISprite> ().GetComponent<UIWidget> ().height = 50;
								DrawRoomScript.drawRoomScript.magnifierObj.SetActive (true);
							
								DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = this.transform.parent;
								DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 40, -200);
								DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3 (1, 1, 1);
								DragPoingOrWall.current.SetMagnifyCamera ();
						}
						// Stays true from press until release.
						DrawRoomScript.drawRoomScript.isLinmoDrag = true;
				} else {
						// Parks the reference line far off screen to hide it until the next handle
						// drag moves it back.
						GlobalObject.Linmo_ReferenceLine.transform.localPosition = new Vector3 (10000, 10000, -10);
						DrawRoomScript.drawRoomScript.isLinmoDrag = false;
						DrawRoomScript.drawRoomScript.magnifierObj.SetActive (false);
						// The widget is shrunk to zero on release and only grows back to 50x50
						// when a handle is pressed again.
						if (GetComponent<UISprite> () != null) {
								GetComponent<UISprite> ().GetComponent<UIWidget> ().width = 0;
								GetComponent<UISprite> ().GetComponent<UIWidget> ().height = 0;
						}
						if (name.Contains ("LeftDragPoint") || name.Contains ("RightDragPoint")) {
								// n_pos is taken from the end point's current position, so a press
								// and release with no drag still reports where the point is.
								Vector3 relScreenPos = UICamera.currentCamera.WorldToScreenPoint (transform.position);
								// Converts to reference units with y measured from the top; the
								// first height term reduces to iOSDefScreenHeight. For example, on
								// a 2048x1536 screen with a 1024x768 reference, screen point
								// (1000,600) gives (500, 768-300) = (500,468).
								n_pos = new Vector2 (relScreenPos.x / (Screen.width / ShareMethods.iOSDefScreenWidth), Screen.height / (Screen.height / ShareMethods.iOSDefScreenHeight) - relScreenPos.y / (Screen.height / ShareMethods.iOSDefScreenHeight));
								CSencesController.Instance.fnDrawFacsimileComplete (n_pos.x + "_" + n_pos.y);
						
						}
				}
		}
	
	
		void OnDrag (Vector2 delta)
		{
				Ray ray = UICamera.currentCamera.ScreenPointToRay (UICamera.currentTouch.pos);

				float dist = 0f;
		
				// Raycast fails when the ray is parallel to or points away from the plane, and the
				// target then stays put this frame.
				if (referencePlane.Raycast (ray, out dist)) {
						Vector3 currentPos = ray.GetPoint (dist);

			
						Vector3 offset = currentPos - mLastPos;

			
						mLastPos = currentPos;

			
						// Offsets with no x or y change skip the local-space scaling and are
						// applied as they are.
						if (offset.x != 0f || offset.y != 0f) {
								offset = target.InverseTransformDirection (offset);

				
								offset.Scale (scale);

				
								offset = target.TransformDirection (offset);
						}
			
						Vector3 newPos = target.position;
						newPos += offset;

						Camera cam = UICamera.currentCamera;
						// Measures the widget's size in pixels and clamps its new centre so the
						// whole widget stays inside the screen; a 100-pixel-wide widget on a
						// 1024-pixel screen gets x clamped to [50, 974].
						Bounds bd = NGUIMath.CalculateAbsoluteWidgetBounds (target);
						Vector3 minScreenPos = new Vector3 (target.position.x - bd.size.x / 2, target.position.y - bd.size.y / 2, 0);
						Vector3 minPos = cam.WorldToScreenPoint (minScreenPos);
						Vector3 maxScreenPos = new Vector3 (target.position.x + bd.size.x / 2, target.position.y + bd.size.y / 2, 0);
						Vector3 maxPos = cam.WorldToScreenPoint (maxScreenPos);
						float _width = maxPos.x - minPos.x;
						float _height = maxPos.y - minPos.y;
						Vector3 screenMinPos = new Vector3 (_width / 2, _height / 2, 0);
						Vector3 screenMaxPos = new Vector3 (Screen.width - _width / 2, Screen.height - _height / 2, 0);
						Vector3 tarScreenPos = cam.WorldToScreenPoint (newPos);
						tarScreenPos.x = Mathf.Clamp (tarScreenPos.x, screenMinPos.x, screenMaxPos.x);
						tarScreenPos.y = Mathf.Clamp (tarScreenPos.y, screenMinPos.y, screenMaxPos.y);
						// tarScreenPos.z still holds the camera depth from WorldToScreenPoint, so
						// the point returns to the same depth.
						Vector3 tmp_pos = cam.ScreenToWorldPoint (tarScreenPos);

			
						// Local position before moving; the body branch compares against it to get
						// this frame's delta.
						Vector3 _position = transform.localPosition;
			
			
						if (name.Contains ("LeftDragPoint")) {
								// End handles move only along x and keep their y and z, so they
								// slide horizontally.
								target.position = new Vector3 (tmp_pos.x, target.position.y, target.position.z);
				
				
								//ImageWidth的中點與WidthFit line取得平衡
								GlobalObject.bilichiObj.transform.localPosition = (transform.localPosition + GlobalObject.rightDragPointObj.transform.localPosition) / 2;
				
								// The local distance between the two handles becomes the image
								// width, while the height stays the texture's height.
								float _Width = Vector3.Distance (transform.localPosition, GlobalObject.rightDragPointObj.transform.localPosition);
								DrawRoomScript.drawRoomScript.SetBilichiImageUV (GlobalObject.bilichiObj, _Width, GlobalObject.bilichiTexture.height);
								// Same reference-unit conversion as on release, applied to the
								// clamped screen point.
								float _posX = tarScreenPos.x / (Screen.width / ShareMethods.iOSDefScreenWidth);
								float _posY = Screen.height / (Screen.height / ShareMethods.iOSDefScreenHeight) - tarScreenPos.y / (Screen.height / ShareMethods.iOSDefScreenHeight);
								n_pos = new Vector2 (_posX, _posY);
				
								GlobalObject.Linmo_ReferenceLine.transform.position = target.position;
						} else if (name.Contains ("RightDragPoint")) {
								target.position = new Vector3 (tmp_pos.x, target.position.y, target.position.z);
				
				
								//ImageWidth的中點與WidthFit line取得平衡
								GlobalObject.bilichiObj.transform.localPosition = (transform.localPosition + GlobalObject.leftDragPointObj.transform.localPosition) / 2;
				
								float _Width = Vector3.Distance (transform.localPosition, GlobalObject.leftDragPointObj.transform.localPosition);

								DrawRoomScript.drawRoomScript.SetBilichiImageUV (GlobalObject.bilichiObj, _Width, GlobalObject.bilichiTexture.height);
								float _posX = tarScreenPos.x / (Screen.width / ShareMethods.iOSDefScreenWidth);
								float _posY = Screen.height / (Screen.height / ShareMethods.iOSDefScreenHeight) - tarScreenPos.y / (Screen.height / ShareMethods.iOSDefScreenHeight);
								n_pos = new Vector2 (_posX, _posY);
				
								GlobalObject.Linmo_ReferenceLine.transform.position = target.position;
						} else {
								target.position = tmp_pos;
								// _offset is old minus new local position, so subtracting it moves
								// each handle by the body's delta. For example, a body move from
								// (0,0) to (30,-10) gives _offset (-30,10) and shifts both handles
								// by (+30,-10).
								Vector3 _offset = _position - transform.localPosition;
								GlobalObject.leftDragPointObj.transform.localPosition = GlobalObject.leftDragPointObj.transform.localPosition - _offset;
								GlobalObject.rightDragPointObj.transform.localPosition = GlobalObject.rightDragPointObj.transform.localPosition - _offset;
						}
			
						if (name.Contains ("LeftDragPoint") || name.Contains ("RightDragPoint")) {
								DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 40, -200);
				
								// Within 100 pixels of the right edge, the magnifier sits 80 units
								// to the left and its inner camera shifts 50 units right. The left
								// edge mirrors this.
								if (Input.mousePosition.x + 100 > Screen.width) {
										DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3 (transform.localPosition.x - 80, transform.localPosition.y + 40, -200);
										DrawRoomScript.drawRoomScript.magnifierObj.transform.Find ("Camera").transform.localPosition = new Vector3 (50, -40, 0);
								} else if (Input.mousePosition.x - 100 < 0) {
										DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3 (transform.localPosition.x + 80, transform.localPosition.y + 40, -200);
										DrawRoomScript.drawRoomScript.magnifierObj.transform.Find ("Camera").transform.localPosition = new Vector3 (-50, -40, 0);
								} else {
										DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + 40, -200);
										DrawRoomScript.drawRoomScript.magnifierObj.transform.Find ("Camera").transform.localPosition = new Vector3 (0, -40, 0);
								}
				
								// Near the top edge, the magnifier drops 40 units below the handle
								// instead of above it. It keeps the x chosen by the branch above.
								if (Input.mousePosition.y + 100 > Screen.height) {
					
										DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3 (DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition.x,
												transform.localPosition.y - 40, -200);
								}
				
				
				
								// Called after the magnifier has been repositioned for this frame.
								DragPoingOrWall.current.SetMagnifyCamera ();
						}
			
				}
		}
		
	
}
