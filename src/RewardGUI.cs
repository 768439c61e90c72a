/*
 * Shows one reward in a 3D GUI panel as a description text plus a preset mesh, a 2D icon or a
 * newly built gear model. Mob reward data is first mapped onto the RewardsManager reward type. Its
 * item id is parsed to an int, and the result goes to the general ShowReward. ShowReward hides
 * every preset mesh and the icon and destroys any earlier model first, so each call replaces the
 * previous display. The built model belongs to this component and is destroyed again when the
 * component is disabled.
 */
using System;
using UnityEngine;

public class RewardGUI : MonoBehaviour
{
	public GUI3DText RewardDescription;

	public GameObject RewardBucks;

	public GameObject RewardSkullies;

	public GameObject ShieldMesh;

	public GameObject CloverMesh;

	public GameObject SafetySpringMesh;

	public GameObject ResurrectMesh;

	public GameObject ScarfMesh;

	public GameObject EarlyStartMesh;

	public GameObject ModelContainer;

	public GUI3DObject ItemIcon;

	/// <summary>
	/// Gear model built for shop-item rewards. It is null when none is shown and is destroyed by
	/// the next ShowReward or by OnDisable.
	/// </summary>
	private GameObject model;

	public void OnDisable()
	{
		if (model)
		{
			UnityEngine.Object.Destroy(model);
			model = null;
		}
	}

	public void ShowMobReward(BeldeToData mobData)
	{
		this.ShowMobReward(mobData.RewardType, mobData.RewardItemId, mobData.RewardItemCount);
	}

	public void ShowMobReward(BeldeToRewardData mobRewardData)
	{
		this.ShowMobReward(mobRewardData.RewardType, mobRewardData.RewardItemId, mobRewardData.RewardItemCount);
	}

	/// <summary>
	/// Mob reward types with no case here stay None, so nothing is called and the previous display
	/// is left as it was.
	/// </summary>
	public void ShowMobReward(BeldeToRewardType mobRewardType, string mobRewardItemId, int mobRewardItemCount)
	{
		RewardsManager.RewardType none = RewardsManager.RewardType.None;
		switch (mobRewardType)
		{
		case BeldeToRewardType.BUCKS:
			none = RewardsManager.RewardType.Bucks;
			break;
		case BeldeToRewardType.SKULLIES:
			none = RewardsManager.RewardType.Skullies;
			break;
		case BeldeToRewardType.SHOP_ITEM:
			none = RewardsManager.RewardType.ShopItem;
			break;
		case BeldeToRewardType.SHIELD:
			none = RewardsManager.RewardType.Shield;
			break;
		case BeldeToRewardType.SAFETY_SPRING:
			none = RewardsManager.RewardType.SafetySpring;
			break;
		case BeldeToRewardType.CLOVER:
			none = RewardsManager.RewardType.Clover;
			break;
		case BeldeToRewardType.SCARF:
			none = RewardsManager.RewardType.Scarf;
			break;
		case BeldeToRewardType.EARLY_START:
			none = RewardsManager.RewardType.EarlyStart;
			break;
		}
		if (none != RewardsManager.RewardType.None)
		{
			int result;
			// A non-numeric id becomes 0 instead of failing. For example, "12" gives 12 and "abc"
			// gives 0.
			if (!int.TryParse(mobRewardItemId, out result))
			{
				result = 0;
			}
			this.ShowReward(none, result, mobRewardItemCount);
		}
	}

	public void ShowReward(RewardsManager.Reward reward)
	{
		this.ShowReward(reward.Type, reward.ItemId, reward.Count);
	}

	public void ShowReward(RewardsManager.RewardType rewardType, int rewardItemId, int rewardItemCount)
	{
		// Every display element is reset first, so the case below only has to turn on its own
		// element.
		this.RewardBucks.SetActive(false);
		this.RewardSkullies.SetActive(false);
		this.ShieldMesh.SetActive(false);
		this.EarlyStartMesh.SetActive(false);
		this.ResurrectMesh.SetActive(false);
		this.SafetySpringMesh.SetActive(false);
		this.CloverMesh.SetActive(false);
		this.ScarfMesh.SetActive(false);
		this.ItemIcon.SetVisible(false);
		if (this.model)
		{
			UnityEngine.Object.Destroy(this.model);
			this.model = null;
		}
		switch (rewardType)
		{
		case RewardsManager.RewardType.Bucks:
			this.RewardBucks.SetActive(true);
			this.RewardDescription.Text = $"{rewardItemCount} 宝石!";
			break;
		case RewardsManager.RewardType.Skullies:
			this.RewardSkullies.SetActive(true);
			this.RewardDescription.Text = $"{rewardItemCount} 金币!";
			break;
		case RewardsManager.RewardType.ShopItem:
		{
			// If the shop returns null, nothing is shown and the description keeps its earlier
			// text.
			ItemInfo item = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(rewardItemId);
			if (item != null)
			{
				if (item is GearInfo)
				{
					GearInfo gearInfo = (GearInfo)item;
					// The path is Character/<Tag>/<prefab>, except that AirMount gear loads from
					// Character/Bird/. For example, a Hat tag gives Character/Hat/ followed by the
					// unskinned prefab name.
					string folder = $"Character/";
					string prefabName = AccessoryManager.UnskinString(gearInfo.Prefab);
					if (gearInfo.Tag == "AirMount")
					{
						folder += "Bird/";
					}
					else
					{
						folder = folder + gearInfo.Tag + "/";
					}
					GameObject prefab = Resources.Load(folder + prefabName) as GameObject;
					if (prefab != null)
					{
						this.model = (UnityEngine.Object.Instantiate(prefab) as GameObject);
						if (this.model != null)
						{
							// Scripts are removed from the copy and from all of its children,
							// including inactive ones, so the prefab's behaviours do not run
							// inside the reward panel.
							MonoBehaviour[] components = this.model.GetComponents<MonoBehaviour>();
							foreach (MonoBehaviour script in components)
							{
								UnityEngine.Object.Destroy(script);
							}
							components = this.model.GetComponentsInChildren<MonoBehaviour>(true);
							foreach (MonoBehaviour childScript in components)
							{
								UnityEngine.Object.Destroy(childScript);
							}
							// Setting the root layer does not reach the children, so each
							// renderer's object is given the same layer in the loop below.
							this.model.layer = LayerMask.NameToLayer("GUISpecial");
							string texturePathFromItemInfo = AccessoryManager.GetTexturePathFromItemInfo(gearInfo);
							Texture2D texture2D = Resources.Load(texturePathFromItemInfo) as Texture2D;
							if (texture2D != null)
							{
								CharBuilder.RecursiveReskin(this.model.transform, texture2D, false);
							}
							Renderer[] componentsInChildren = this.model.GetComponentsInChildren<Renderer>();
							if (componentsInChildren != null)
							{
								foreach (Renderer renderer in componentsInChildren)
								{
									renderer.gameObject.layer = this.model.layer;
									// Each shared material is copied before tinting, so the white
									// _TintColor changes only this instance and not the prefab
									// asset's material.
									renderer.sharedMaterial = new Material(renderer.sharedMaterial);
									renderer.sharedMaterial.SetColor("_TintColor", Color.white);
								}
							}
							// The model is parented to the container and its local transform is
							// reset. The tag switch then adjusts placement for a few gear types.
							// Other tags keep unit scale at the container origin.
							this.model.transform.parent = this.ModelContainer.transform;
							this.model.transform.localScale = Vector3.one;
							this.model.transform.localPosition = Vector3.zero;
							this.model.transform.localRotation = Quaternion.identity;
							switch (gearInfo.Tag)
							{
							case "Jetpack":
								this.model.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
								break;
							case "Snowmobile":
								this.model.transform.localScale = Vector3.one * 0.5f;
								this.model.transform.localPosition = new Vector3(0f, -0.2f, 0f);
								break;
							case "Snowboard":
								this.model.transform.localScale = Vector3.one * 0.8f;
								this.model.transform.localPosition = new Vector3(-0.1f, 0.38f, -0.4f);
								this.model.transform.localRotation = Quaternion.Euler(25f, 0f, 40f);
								break;
							case "Hat":
								this.model.transform.localScale = Vector3.one * 0.9f;
								this.model.transform.localPosition = new Vector3(0f, 0.5f, 0f);
								break;
							}
						}
					}
				}
				else
				{
					// Items that are not gear are shown as a 2D icon looked up by picture group
					// and name, instead of as a 3D model.
					GUI3DSkinType skinType = GUI3DGlobalParameters.Instance.GetSkinType(item.PictureGroup, item.PictureName);
					this.ItemIcon.ObjectSize = Vector2.zero;
					this.ItemIcon.RefreshMaterial(skinType);
					this.ItemIcon.SetVisible(true);
				}
				this.RewardDescription.Text = item.Name;
			}
			break;
		}
		case RewardsManager.RewardType.Shield:
			if (this.ShieldMesh != null)
			{
				this.ShieldMesh.SetActive(true);
			}
			this.RewardDescription.Text = $"{rewardItemCount} 圣光盾!";
			break;
		case RewardsManager.RewardType.EarlyStart:
			if (this.EarlyStartMesh != null)
			{
				this.EarlyStartMesh.SetActive(true);
			}
			this.RewardDescription.Text = $"{rewardItemCount} 获得先机!";
			break;
		case RewardsManager.RewardType.NOT_USED_Resurrect:
			if (this.ResurrectMesh != null)
			{
				this.ResurrectMesh.SetActive(true);
			}
			this.RewardDescription.Text = $"{rewardItemCount} Resurrects!";
			break;
		case RewardsManager.RewardType.SafetySpring:
			if (this.SafetySpringMesh != null)
			{
				this.SafetySpringMesh.SetActive(true);
			}
			this.RewardDescription.Text = $"{rewardItemCount} 深渊救护!";
			break;
		case RewardsManager.RewardType.Clover:
			if (this.CloverMesh != null)
			{
				this.CloverMesh.SetActive(true);
			}
			this.RewardDescription.Text = $"{rewardItemCount} 四叶草!";
			break;
		case RewardsManager.RewardType.Scarf:
			if (this.ScarfMesh != null)
			{
				this.ScarfMesh.SetActive(true);
				// The scarf mesh already in the panel is reskinned with the texture of the scarf
				// gear named by the item id. The description shows the item's name, not the count.
				// Nothing here runs when ScarfMesh is null.
				int itemId = Convert.ToInt32(rewardItemId);
				ItemInfo item2 = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(itemId);
				string prefab = ((GearInfo)item2).Prefab;
				Texture accessoryPrefabSkinTexture = MonoBehaviorSingleton<AccessoryManager>.Instance.GetAccessoryPrefabSkinTexture(prefab);
				if ((bool)accessoryPrefabSkinTexture)
				{
					CharBuilder.RecursiveReskin(this.ScarfMesh.transform, accessoryPrefabSkinTexture, false);
				}
				Renderer[] componentsInChildren2 = this.ScarfMesh.GetComponentsInChildren<Renderer>();
				Renderer[] array = componentsInChildren2;
				foreach (Renderer renderer2 in array)
				{
					// Materials are copied before tinting, as in the gear case, so the shared
					// asset is left unchanged.
					renderer2.sharedMaterial = new Material(renderer2.sharedMaterial);
					renderer2.sharedMaterial.SetColor("_TintColor", Color.white);
				}
				this.RewardDescription.Text = item2.Name;
			}
			break;
		// The bundle rewards use a fixed SpecialGift icon and fixed text. Both the count and the
		// item id are ignored.
		case RewardsManager.RewardType.ResurrectReward32:
		{
			GUI3DSkinType skinType2 = GUI3DGlobalParameters.Instance.GetSkinType("SpecialGift", "Resurrect32");
			this.ItemIcon.ObjectSize = Vector2.zero;
			this.ItemIcon.RefreshMaterial(skinType2);
			this.ItemIcon.SetVisible(true);
			this.RewardDescription.Text = "飞行器x1、深渊救护x1!";
			break;
		}
		case RewardsManager.RewardType.ResurrectReward64:
		{
			GUI3DSkinType skinType3 = GUI3DGlobalParameters.Instance.GetSkinType("SpecialGift", "Resurrect64");
			this.ItemIcon.ObjectSize = Vector2.zero;
			this.ItemIcon.RefreshMaterial(skinType3);
			this.ItemIcon.SetVisible(true);
			this.RewardDescription.Text = "圣光盾x1、深渊救护x1、 四叶草x1、曲速引擎x1";
			break;
		}
		case RewardsManager.RewardType.ResurrectReward128:
		{
			GUI3DSkinType skinType4 = GUI3DGlobalParameters.Instance.GetSkinType("SpecialGift", "Resurrect128");
			this.ItemIcon.ObjectSize = Vector2.zero;
			this.ItemIcon.RefreshMaterial(skinType4);
			this.ItemIcon.SetVisible(true);
			this.RewardDescription.Text = "圣光盾x1、深渊救护x1、 四叶草x1、随机一个装备";
			break;
		}
		default:
			// Reached for None or any type without a case. The text is cleared, and all elements
			// are already hidden.
			this.RewardDescription.Text = string.Empty;
			break;
		}
	}
}
