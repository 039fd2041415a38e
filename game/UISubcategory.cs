/*
 * Tags a GameObject with the shop category type it represents.
 */
using UnityEngine;

public class UISubcategory : MonoBehaviour {
    public ShopCategoryType SubcategoryType;
}
