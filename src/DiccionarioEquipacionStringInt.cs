/*
 * Maps a tier and an index to an equipment name. The constructor fills four lists, one per tier,
 * in a fixed order, so each name's index is its insertion position; GetNameOfEquipation picks the
 * list by tier (0 bronze to 3 legendary) and indexes into it. The sizes read from
 * UnlockedEquipation only set initial list capacities.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiccionarioEquipacionStringInt
{
    //SON IGUALES QUE LAS DE UNLOCKED EQUIPATION ESPECIFICADO BRONCE PLATA OR ETC
    //NO CAMBIAR
    private List<string> diccionarioBronce;
    private List<string> diccionarioPlata;
    private List<string> diccionarioOro;
    private List<string> diccionarioLegendario;

    /// <summary>
    /// Field initializers run before the constructor body, so these sizes exist when the lists are
    /// created; a capacity smaller than the number of names added just lets the list grow.
    /// </summary>
    int sizeEquipacionesBronce = UnlockedEquipation.GetSizeEquipacionesBronce();
    int sizeEquipacionesPlata = UnlockedEquipation.GetSizeEquipacionesPlata();
    int sizeEquipacionesOro = UnlockedEquipation.GetSizeEquipacionesOro();
    int sizeEquipacionesLegendario = UnlockedEquipation.GetSizeEquipacionesLegendario();

    public DiccionarioEquipacionStringInt()
    {
        diccionarioBronce = new List<string>(sizeEquipacionesBronce);
        diccionarioPlata = new List<string>(sizeEquipacionesPlata);
        diccionarioOro = new List<string>(sizeEquipacionesOro);
        diccionarioLegendario = new List<string>(sizeEquipacionesLegendario);
        // Tier order here does not matter since each method writes its own list, but within a
        // method the Add order fixes every index.
        MeteBronces();
        MetePlatas();
        MeteOros();
        MeteLegendarios();
        
    }

    /// <summary>
    /// Twenty bronze names at indices 0 to 19; inserting or reordering an entry shifts every later
    /// index.
    /// </summary>
    private void MeteBronces()
    {
        diccionarioBronce.Add("crimson");//0
        diccionarioBronce.Add("dolphin");//1
        diccionarioBronce.Add("kodak"); //2
        diccionarioBronce.Add("quake"); //3
        diccionarioBronce.Add("sailor"); //4
        diccionarioBronce.Add("cleveland");//5
        diccionarioBronce.Add("orange");//6
        diccionarioBronce.Add("paris");//7
        diccionarioBronce.Add("bedrull");//8
        diccionarioBronce.Add("carti");//9
        diccionarioBronce.Add("dallas");//10
        diccionarioBronce.Add("dje");//11
        diccionarioBronce.Add("element");//12
        diccionarioBronce.Add("extra");//13
        diccionarioBronce.Add("greenbay");//14
        diccionarioBronce.Add("hawk");//15
        diccionarioBronce.Add("sinatra");//16
        diccionarioBronce.Add("stars");//17
        diccionarioBronce.Add("ducks");//18
        diccionarioBronce.Add("circus");//19
    }


    /// <summary>
    /// Fifteen silver names, indices 0 to 14.
    /// </summary>
    private void MetePlatas()
    {
        diccionarioPlata.Add("perico");
        diccionarioPlata.Add("marrakech");
        diccionarioPlata.Add("santos");
        diccionarioPlata.Add("city");
        diccionarioPlata.Add("labamba");
        diccionarioPlata.Add("philly");
        diccionarioPlata.Add("polska");
        diccionarioPlata.Add("race");
        diccionarioPlata.Add("ross");
        diccionarioPlata.Add("titan");
        diccionarioPlata.Add("basque");
        diccionarioPlata.Add("bengal");
        diccionarioPlata.Add("kyoto");
        diccionarioPlata.Add("mountain");
        diccionarioPlata.Add("prague");
    }


    /// <summary>
    /// Twenty gold names, from "heat" at index 0 to "gaxa" at index 19.
    /// </summary>
    private void MeteOros()
    {
        diccionarioOro.Add("heat");
        diccionarioOro.Add("vlado");
        diccionarioOro.Add("stela");
        diccionarioOro.Add("senator");
        diccionarioOro.Add("siracuse");
        diccionarioOro.Add("purple");
        diccionarioOro.Add("chief");
        diccionarioOro.Add("chaplin");
        diccionarioOro.Add("vardar");
        diccionarioOro.Add("king");
        diccionarioOro.Add("grey");
        diccionarioOro.Add("gold");
        diccionarioOro.Add("gery");
        diccionarioOro.Add("vegas");
        diccionarioOro.Add("coby");
        diccionarioOro.Add("black");
        diccionarioOro.Add("usa");
        diccionarioOro.Add("titanium");
        diccionarioOro.Add("griz");
        diccionarioOro.Add("gaxa");
    }


    /// <summary>
    /// Ten legendary names, indices 0 to 9.
    /// </summary>
    private void MeteLegendarios()
    {
        diccionarioLegendario.Add("capitanamerica");
        diccionarioLegendario.Add("ironman");
        diccionarioLegendario.Add("pokemon");
        diccionarioLegendario.Add("supermario");
        diccionarioLegendario.Add("spiderman");
        diccionarioLegendario.Add("onepiece");
        diccionarioLegendario.Add("starwars");
        diccionarioLegendario.Add("breakingbad");
        diccionarioLegendario.Add("trex");
        diccionarioLegendario.Add("mickeymouse");
    }

    /// <summary>
    /// An index outside the tier's list makes the List indexer throw ArgumentOutOfRangeException,
    /// while an unknown tier does not throw and returns a diagnostic text in place of a name.
    /// </summary>
    public string GetNameOfEquipation(int tier, int equipation)
    {
        switch (tier)
        {
            case 0:
                return diccionarioBronce[equipation];
            case 1:
                return diccionarioPlata[equipation];
            case 2:
                return diccionarioOro[equipation];
            case 3:
                return diccionarioLegendario[equipation];
            default:
                return "DiccionarioEquipacionStringInt: GetNameOfEquipation ha llegado a default";
        }
    }
}
