using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Downloads the asset bundles named by the bundle list at the given URL into
    /// persistentDataPath/BUNDLE_FOLDER. The list is text, one bundle a line: its file name
    /// (relative to the list's folder) and its size in bytes, split by a tab. Bundles already
    /// saved with that size are not downloaded again. The bundles' content is the host's.
    /// It stays across scene loads.
    /// </summary>
    public class AssetBundleLoader : MonoSingleton<AssetBundleLoader>
    {
        public class AssetBundleDownloadInfo
        {
            public bool isDownloadAssetBundle = false;
            public int currnetDownloadAssetBundleOrder = 0;
            public int totalDownloadAssetBundleCount = 0;
            /// <summary>
            /// The share of the bundles done, 0 to 1.
            /// </summary>
            public float currentDownloadAssetBundleProgress = 0f;
        }

        private const string BUNDLE_FOLDER = "AssetBundles";

        private AssetBundleDownloadInfo _assetBundleDownloadInfo = new AssetBundleDownloadInfo();
        public AssetBundleDownloadInfo assetBundleDownloadInfo { get { return _assetBundleDownloadInfo; } }

        protected override void OnInitialize()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// With bundles to download, downloadSizeCheckAction gets their total size and the action
        /// that starts the download; with none, successAction runs at once. Any failed request
        /// runs failAction.
        /// </summary>
        public void LoadAssetBundles(Action successAction, Action failAction, Action<ulong, Action> downloadSizeCheckAction, string bundleListURL)
        {
            StartCoroutine(LoadBundleList(successAction, failAction, downloadSizeCheckAction, bundleListURL));
        }

        private IEnumerator LoadBundleList(Action successAction, Action failAction, Action<ulong, Action> downloadSizeCheckAction, string bundleListURL)
        {
            WWW bundleList = new WWW(bundleListURL);
            yield return bundleList;
            if (bundleList.error != null)
            {
                Debug.LogErrorWithAdditionalData("[AssetBundleLoader] LoadBundleList, error= ", bundleList.error);
                failAction();
                yield break;
            }

            string baseURL = bundleListURL.Substring(0, bundleListURL.LastIndexOf('/') + 1);
            string bundleFolder = Path.Combine(Application.persistentDataPath, BUNDLE_FOLDER);
            List<string> downloadList = new List<string>();
            ulong downloadSize = 0;

            string[] lineList = bundleList.text.Split('\n');
            for (int i = 0; i < lineList.Length; i++)
            {
                string[] cellList = lineList[i].Trim().Split('\t');
                if (cellList.Length < 2)
                {
                    continue;
                }

                ulong bundleSize = Convert.ToUInt64(cellList[1]);
                FileInfo savedBundle = new FileInfo(Path.Combine(bundleFolder, cellList[0]));
                if (savedBundle.Exists && (ulong)savedBundle.Length == bundleSize)
                {
                    continue;
                }

                downloadList.Add(cellList[0]);
                downloadSize += bundleSize;
            }

            if (downloadList.Count == 0)
            {
                successAction();
                yield break;
            }

            downloadSizeCheckAction(downloadSize, () => StartCoroutine(DownloadBundles(successAction, failAction, baseURL, bundleFolder, downloadList)));
        }

        private IEnumerator DownloadBundles(Action successAction, Action failAction, string baseURL, string bundleFolder, List<string> downloadList)
        {
            _assetBundleDownloadInfo.isDownloadAssetBundle = true;
            _assetBundleDownloadInfo.totalDownloadAssetBundleCount = downloadList.Count;

            for (int i = 0; i < downloadList.Count; i++)
            {
                _assetBundleDownloadInfo.currnetDownloadAssetBundleOrder = i;
                _assetBundleDownloadInfo.currentDownloadAssetBundleProgress = (float)i / downloadList.Count;

                WWW bundle = new WWW(baseURL + downloadList[i]);
                yield return bundle;
                if (bundle.error != null)
                {
                    Debug.LogErrorWithAdditionalData("[AssetBundleLoader] DownloadBundles, error= ", bundle.error);
                    _assetBundleDownloadInfo.isDownloadAssetBundle = false;
                    failAction();
                    yield break;
                }

                string bundlePath = Path.Combine(bundleFolder, downloadList[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(bundlePath));
                File.WriteAllBytes(bundlePath, bundle.bytes);
            }

            _assetBundleDownloadInfo.currentDownloadAssetBundleProgress = 1f;
            _assetBundleDownloadInfo.isDownloadAssetBundle = false;
            successAction();
        }
    }
}
