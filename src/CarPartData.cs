using System;

/// <summary>
/// The car parts, from the "carparts" resource: type, vehicle class, id and name, in the order
/// each class lists them.
/// </summary>
public static class CarPartData
{
    public enum carpartType
    {
        T_Chassis
    }

    public enum vehicleClasses
    {
        compact,
        sports,
        utility
    }

    public enum specialType
    {
        S_None,
        S_Jet,
        S_Ram,
        S_TwoWheels,
        S_Thrower
    }

    static string[][] m_CarParts = null;

    static string[][] carParts
    {
        get
        {
            if (m_CarParts == null)
            {
                m_CarParts = StuntDataManager.LoadTable("carparts");
            }
            return m_CarParts;
        }
    }

    static string[][] FindCarParts(carpartType type, vehicleClasses vehicleClass)
    {
        return Array.FindAll(carParts, row => row[0] == type.ToString() && row[1] == vehicleClass.ToString());
    }

    public static int FindNumCarPartsOfType(carpartType type, vehicleClasses vehicleClass)
    {
        return FindCarParts(type, vehicleClass).Length;
    }

    public static string FindIDforCarPart(carpartType type, vehicleClasses vehicleClass, int index)
    {
        return FindCarParts(type, vehicleClass)[index][2];
    }

    /// <summary>
    /// A part keeps its name at every level.
    /// </summary>
    public static string FindNameStringforCarPart(carpartType type, vehicleClasses vehicleClass, int index, int level)
    {
        return FindCarParts(type, vehicleClass)[index][3];
    }
}
