/*
 * Holds the Windows predefined registry root handles as UIntPtr values, which StartUpManager
 * passes to RegistryHelper.createRegKey as the root.
 */
using System;

namespace RegCoreLib
{
	public class BaseKeyType
	{

        public static UIntPtr HKEY_CLASSES_ROOT = new UIntPtr(0x80000000u);
        public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
        public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        public static UIntPtr HKEY_USERS = new UIntPtr(0x80000003u);
	}
}
