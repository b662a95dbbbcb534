/*
 * Declares a Singleton-derived component with no members of its own.
 */
using UnityEngine;
public class ShopDialog : Singleton<ShopDialog> {
}
