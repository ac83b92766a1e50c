/*
 * Shows a loading image and background color picked at random from the loading image table data,
 * and rotates them on a timer. The current entry, its expiry time and loaded textures are static,
 * so all instances share them, and a new instance keeps the current image until the shared expiry
 * passes. After Initialize, Update picks a new entry each time the expiry passes and runs a
 * fade-out, swap, fade-in coroutine on the panel. The new entry differs from the previous one when
 * more than one exists. Textures are cached by path and never released here.
 */
namespace FENNODEX
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;

	//! ローディング画像演出クラス
	public class LoadingImageChangerComponent : MonoBehaviour
	{
		private enum Parts
		{
			/// <summary>
			/// Indices into the child list start at 1; this class does not read child 0.
			/// </summary>
			kBackground = 1,		//! 背景色
			kTexture,				//! 画像
		};

		//! ローディング画像管理パネル
		private UIPanel _loadingImagePanel;
		//! ローディング画像背景色
		private UISprite _loadingBackground;
		//! ローディング画像
		private UITexture _loadingImageTexture;

		//! 読み込み済みローディング画像テクスチャリスト
		private static Dictionary<string, Texture> _loadedLoadingImageTextureDictionary = new Dictionary<string, Texture>();
		//! 現在のローディング画像
		private static TableCustomDataManager.LoadingImageData.LoadingImageCustomData _currentLoadingImageCustomData = null;
		//! 更新時間
		private static DateTime _imageUpdateTime = DateTime.UtcNow;

		//! ローディング画像データ
		private TableCustomDataManager.LoadingImageData _loadingImageCustomTableData;
		//! ローディング画像の更新時間
		private int _loadingImageChangeTime;

		//! 初期化済みフラグ
		private bool _isInitialize = false;
		//! 更新フラグ
		private bool _isUpdate = true;


		//! 初期化
		public void Initialize(bool isUpdate = true)
		{
			if (_isInitialize)
			{
				return;
			}

			_loadingImagePanel = gameObject.GetComponent<UIPanel>();

			var childList = TREE.GetChildList<GameObject>(gameObject);
			_loadingBackground = childList[(int)Parts.kBackground].GetComponent<UISprite>();
			_loadingImageTexture = childList[(int)Parts.kTexture].GetComponent<UITexture>();

			_loadingImageCustomTableData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.LoadingImageData>(TableCustomDataManager.TableCustomDataType.kLoadingImage);
			// Used as seconds by UpdateCurrentImagePath.
			_loadingImageChangeTime = TableInitTable.GetLoadingImageRotationTime(1);

			SetFirstLoadingImage();

			// Set after the first image is applied, so isUpdate false still shows one image but
			// never rotates it.
			_isUpdate = isUpdate;

			_isInitialize = true;
		}

		//! ランダムでローディング画像を取得して設定する
		private void SetFirstLoadingImage()
		{
			if (Util.IsTimeOver(_imageUpdateTime))
			{
				UpdateCurrentImagePath();
			}
			else if(_currentLoadingImageCustomData == null)
			{
				// This covers first use when the shared timer has not expired but no entry has
				// been chosen yet.
				UpdateCurrentImagePath();
			}

			ApplyLoadingCustomData(_currentLoadingImageCustomData);
		}

		//! ランダムでローディング画像を取得
		private TableCustomDataManager.LoadingImageData.LoadingImageCustomData GetRandomLoadingImageCustomData()
		{

			// 1つしか存在しなかったらそのまま返す
			if(_loadingImageCustomTableData.GetLoadingCustomDataCount() <= 1)
			{
				// Returning early keeps the reroll loop below from spinning forever when the only
				// entry equals the previous one.
				return _loadingImageCustomTableData.GetRandomLoadingCustomData();
			}

			// Stays 0 when nothing was shown yet. For example, with entries 3 and 5 and current 3,
			// the loop rerolls until it draws 5.
			int beforeTableNo = 0;
			if(_currentLoadingImageCustomData != null)
			{
				beforeTableNo = _currentLoadingImageCustomData.tableNo;
			}

			// 前に表示していた画像以外が出るまでループ
			TableCustomDataManager.LoadingImageData.LoadingImageCustomData loadingImageCustomData = null;
			do
			{
				loadingImageCustomData = _loadingImageCustomTableData.GetRandomLoadingCustomData();
			}
			while (beforeTableNo == loadingImageCustomData.tableNo);

			return loadingImageCustomData;
		}

		//! 現在のローディング画像更新
		private void UpdateCurrentImagePath()
		{
			_currentLoadingImageCustomData = GetRandomLoadingImageCustomData();
			// With a rotation time of 30, the next change is due 30 seconds from now, and every
			// instance sees it.
			_imageUpdateTime = DateTime.UtcNow.AddSeconds(_loadingImageChangeTime);
		}

		//! 指定したカスタムデータを反映する
		private void ApplyLoadingCustomData(TableCustomDataManager.LoadingImageData.LoadingImageCustomData loadingImageCustomData)
		{
			// A null entry leaves the previous color and texture in place.
			if(loadingImageCustomData == null)
			{
				return;
			}

			//! 背景色は表示前に設定しとく
			_loadingBackground.color = loadingImageCustomData.loadingBackgroundColor;

			//! ローディング画像セット
			_loadingImageTexture.mainTexture = GetLoadingImageTexture(loadingImageCustomData.loadingImagePath);
		}

		//! ローディング画像取得
		private Texture GetLoadingImageTexture(string loadingImagePath)
		{
			// ロード済みだったらそのまま返す
			if(_loadedLoadingImageTextureDictionary.ContainsKey(loadingImagePath))
			{
				return _loadedLoadingImageTextureDictionary[loadingImagePath];
			}

			// ローディング画像ロード
			Texture loadingImageTexture = ResourceLoader.LoadResource<Texture>(loadingImagePath, false);
			// A failed load is not cached, so it is retried next time, and null is assigned as the
			// texture.
			if(loadingImageTexture == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[LoadingImageChangerComponent] GetLoadingImageTexutre, loadingImageTexture is null. path= ", loadingImagePath);
			}
			else
			{
				_loadedLoadingImageTextureDictionary[loadingImagePath] = loadingImageTexture;
			}

			return loadingImageTexture;
		}

		void Update()
		{
			if (!_isInitialize)
			{
				return;
			}

			if(!_isUpdate)
			{
				return;
			}

			if(Util.IsTimeOver(_imageUpdateTime))
			{
				UpdateCurrentImagePath();
				// This guard also keeps the coroutine from applying a null entry.
				if(_currentLoadingImageCustomData == null)
				{
					return;
				}

				// Stopping by name before starting keeps a single fade sequence running.
				StopCoroutine("ChangeDirecting");
				StartCoroutine("ChangeDirecting");
			}
		}

		//! GameObjectが非アクティブになった時のイベント
		private void OnDisable()
		{
			StopCoroutine("ChangeDirecting");
		}

		//! ローディング画像切り替え演出
		IEnumerator ChangeDirecting()
		{
			// The swap happens after the panel fades to 0.05 alpha, so the image change is hidden,
			// and the panel then fades back to 1.
			TweenAlpha fadeOut = TweenAlpha.Begin(_loadingImagePanel.gameObject, 0.15f, 0.05f, 0);
			fadeOut.from = 1.0f;
			yield return YieldUtil.GetWaitForSeconds(0.15f);
			ApplyLoadingCustomData(_currentLoadingImageCustomData);
			TweenAlpha fadeIn = TweenAlpha.Begin(_loadingImagePanel.gameObject, 0.15f, 1, 0);
			fadeIn.from = 0.05f;
			yield return YieldUtil.GetWaitForSeconds(0.15f);
		}
	}
}
