/*
 * Concrete page type that binds the pooled page base to ItemInfo items.
 */
using UnityEngine;

public class ShopPage : GUI3DPooledPage<ItemInfo, ShopPage>
{
}
