/*
 * Finds and holds the camera that renders the GUI layer, looked up once when the service
 * initializes.
 */
using UnityEngine;

public class CameraService : ServiceSingleton<CameraService> {

	private Camera guiCamera;
	
	public Camera GUICamera {
		get {
			return guiCamera;
		}
	}

	protected override void InitializeService() {
		guiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer ("GUI"));
	}
}
