/// <summary>
/// Goes to another scene. There are no scene files: the battle scene, "PVPTest", is the battle's
/// manager, made beside the village, which stays.
/// </summary>
public static class LoadingScreen
{
	public static void loadNextScene(string sceneName, string loadingTips)
	{
		if (sceneName == "PVPTest")
			PVPGameManager.getRuntime();
		// 새 장면은 밝게 시작함
		CameraControl cameraCtrl = CameraControl.getRuntime();
		cameraCtrl.StartCoroutine(cameraCtrl.fadeIn());
	}
}
