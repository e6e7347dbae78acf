#pragma warning disable 1591

namespace BelvoTro.Droid {
	/// <summary>AUTO-GENERATED Resource class. DO NOT EDIT.</summary>
	public partial class Resource {
		/// <summary>AUTO-GENERATED Styleable class. DO NOT EDIT.</summary>
		public partial class Styleable {
			private Styleable() {
			}
		}
		/// <summary>AUTO-GENERATED Xamarin.Android.Resource.Xml class. DO NOT EDIT.</summary>
		public partial class Xml {
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Xml() {
			}
			
			/// <summary>
			///  File_paths (res/xml/file_paths.xml)
			///  XML type: s0:paths
			/// </summary>
			public const int file_paths = 2131755008;
			
			/// <summary>
			///  File_provider_paths (res/xml/file_provider_paths.xml)
			///  XML type: s0:paths
			/// </summary>
			public const int file_provider_paths = 2131755009;
			
			/// <summary>
			///  Image_share_filepaths (res/xml/image_share_filepaths.xml)
			///  XML type: s0:paths
			/// </summary>
			public const int image_share_filepaths = 2131755010;
			
			/// <summary>
			///  Standalone_badge (res/xml/standalone_badge.xml)
			///  XML type: com.google.android.material.badge.BadgeDrawable
			/// </summary>
			public const int standalone_badge = 2131755011;
			
			/// <summary>
			///  Standalone_badge_gravity_bottom_end (res/xml/standalone_badge_gravity_bottom_end.xml)
			///  XML type: com.google.android.material.badge.BadgeDrawable
			/// </summary>
			public const int standalone_badge_gravity_bottom_end = 2131755012;
			
			/// <summary>
			///  Standalone_badge_gravity_bottom_start (res/xml/standalone_badge_gravity_bottom_start.xml)
			///  XML type: com.google.android.material.badge.BadgeDrawable
			/// </summary>
			public const int standalone_badge_gravity_bottom_start = 2131755013;
			
			/// <summary>
			///  Standalone_badge_gravity_top_start (res/xml/standalone_badge_gravity_top_start.xml)
			///  XML type: com.google.android.material.badge.BadgeDrawable
			/// </summary>
			public const int standalone_badge_gravity_top_start = 2131755014;
			
			/// <summary>
			///  Standalone_badge_offset (res/xml/standalone_badge_offset.xml)
			///  XML type: com.google.android.material.badge.BadgeDrawable
			/// </summary>
			public const int standalone_badge_offset = 2131755015;
			
			/// <summary>
			///  Xamarin_essentials_fileprovider_file_paths (res/xml/xamarin_essentials_fileprovider_file_paths.xml)
			///  XML type: s0:paths
			/// </summary>
			public const int xamarin_essentials_fileprovider_file_paths = 2131755016;
		}
	}
}
#pragma warning restore 1591
