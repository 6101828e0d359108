/*
 * Implements the native ad data interface for one ad identified by an integer id, sending every
 * text and URL getter through one keyed lookup.
 */
using UnityEngine;

namespace welvabex {
	// 原生广告 Data 的实现
	internal class NativeAdDataImpl : NativeAdData {
		
		private int mNativeAdDataId = 0;

		internal NativeAdDataImpl(int nativeAdDataId) {
			mNativeAdDataId = nativeAdDataId;
		}
		
		/// <summary>
		/// Shared lookup behind all five getters, each passing its own key name.
		/// </summary>
		private string getValue(string key) {
		    return "";
		}

		// 标题
		public string getTitle() {
			return getValue("title");
		}
		// 描述
		public string getDesc() {
			return getValue("desc");
		}
		// iConUrl
		public string getIconUrl() {
			return getValue("iconUrl");
		}
		// imageUrl
		public string getImgUrl() {
			return getValue("imgUrl");
		}
		// logoUrl
		public string getLogoUrl() {
			return getValue("logoUrl");
		}
		// 可视曝光
		public void onExposured() {
		}
		// 点击
		public void onClicked() {
		}
		// 释放资
		public void destroy() {
		}

	}
}
