/*
 * Drives the loading scene. Awake looks up child objects by index, sets up the image changer,
 * slider and label, and starts ChangeScene. ChangeScene switches to the loading BGM, releases
 * resources and forces garbage collection. It then loads the next scene with activation held back,
 * updating the slider and percentage label each frame. When progress reaches 0.9 it activates the
 * scene and reports completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class Loading : MonoBehaviour
	{
		private LoadingImageChangerComponent		_loadingImageChangeComponent;
		private UISlider		_loadingSlider;
		private UILabel			_loadingLabel;

		/// <summary>
		/// Values are keys into the dictionary that TREE.GetChildList returns, so they must match
		/// the child layout.
		/// </summary>
		private enum Parts
		{
			kLoadingImageChangeComponent = 0,
			kLoadingProgress			 = 1,
		}

		/// <summary>
		/// Keys into the progress object's children; key 0 is not read here.
		/// </summary>
		private enum LoadingProgressParts
		{
			kSlider = 1,
			kLabel	= 2,
		}


		private void Awake()
		{
			Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
			_loadingImageChangeComponent = parts[(int)Parts.kLoadingImageChangeComponent].GetComponent<LoadingImageChangerComponent>();
			_loadingImageChangeComponent.Initialize(true);

			Dictionary<int, GameObject> progressParts = TREE.GetChildList<GameObject>(parts[(int)Parts.kLoadingProgress]);
			_loadingSlider	= progressParts[(int)LoadingProgressParts.kSlider].GetComponent<UISlider>();
			_loadingLabel	= progressParts[(int)LoadingProgressParts.kLabel].GetComponent<UILabel>();

			StartCoroutine(ChangeScene());
		}

		private IEnumerator ChangeScene()
		{
			Debug.LogWarning("[Loading] ChangeScene, Start Change Scene");

			_loadingSlider.value = 0;
			_loadingLabel.text = string.Empty;

			MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.LOADING);

			ResourceLoader.ReleaseAllResource();

			// Runs after ReleaseAllResource so freed objects and their finalizers are handled
			// before the next scene allocates.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();

			Debug.LogWarning("[Loading] Awake, GC Complete");

			yield return YieldUtil.GetWaitForSeconds(0.1f);

			AsyncOperation asyncOp = SceneChanger.ChangeNextScene();
			// With activation held back, Unity stops load progress at 0.9, which is why the loop
			// waits for 0.9 rather than 1.
			asyncOp.allowSceneActivation = false;
			while (true)
			{
				float progress = (asyncOp.progress * 100f);
				Debug.LogWarning("[Loading] ChangeScene, Loading progress= " + progress);
				_loadingSlider.value = asyncOp.progress;
				// Example: progress 0.45 gives 45.0, shown as "45%".
				_loadingLabel.text = ((int)progress).ToString() + "%";
				if (asyncOp.progress >= 0.9f)
				{
					// 멀티의 InGame을 나갈때 소켓이 아직 연결중이면 한 프레임 더 기다린다.
					if (SceneChanger.preScene == SceneList.MultiInGame && PVPNetHandler_Clone.instance.isConnecting == true)
					{
						Debug.LogWarning("[Loading] ChangeScene, Wait pvp socket disconnect.");
						// One extra frame lets the PVP socket finish disconnecting before leaving
						// the multiplayer game scene.
						yield return null;
					}

					yield return null;
					asyncOp.allowSceneActivation = true;

					SceneChanger.CompleteLoading();

					Debug.LogWarning("[Loading] ChangeScene, Change Scene Complete");
					break;
				}
				else
				{
					yield return null;
				}
			}
		}
	}
}
