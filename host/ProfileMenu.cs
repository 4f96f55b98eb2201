// The save-slot screen and the number-of-players screen of the MenuMain scene: the three profile cards and the
// player slots, each a button wired to its GameLogic handler as the scene wired it.
using UnityEngine;

public static class ProfileMenu
{
    public static void Build(GameLogic logic, GameObject camera, string ui)
    {
        Profiles(logic, camera, ui);
        PlayerSlots(logic, camera, ui);
    }

    // The three save-slot cards, each a button to its Perfil handler with its preview and its corner box (the button
    // that picks the card to delete or copy), and the buttons under them.
    static void Profiles(GameLogic logic, GameObject camera, string ui)
    {
        Profile[] cards = new Profile[3];
        for (int i = 0; i < 3; i++)
        {
            string path = ui + "/profile" + (i + 1);
            GameObject go = Scenes.Button(path, camera, "Perfil" + (i + 1));
            cards[i] = Scenes.Get<Profile>(go);
            cards[i].profileNumber = i + 1;
            cards[i].startPositionx = -376.7585f + 409.3545f * i;
            foreach (string label in new[] { "Background", "Numero", "newLabel", "percentLabel", "corazonLabel", "solLabel", "border" })
                Scenes.Make(path + "/" + label, typeof(Texto));
            foreach (string field in new[] { "newLabel", "percentLabel", "corazonLabel", "solLabel", "border" })
                typeof(Profile).GetField(field).SetValue(cards[i], Scenes.Make(path + "/" + field));
            cards[i].corazon = Scenes.Make(path + "/corazon");
            cards[i].sol = Scenes.Make(path + "/sol");
            cards[i].textura = Scenes.Make(path + "/textura", typeof(MeshRenderer));
            cards[i].textura.AddComponent<RenderTextura>().renderTexture = new RenderTexture { name = "textura" + (i + 1) };
            cards[i].cornerBox = Scenes.Button(path + "/cornerBox", camera, "BorraCopiaYa");
            cards[i].cornerBox.AddComponent<MeshRenderer>().enabled = false;
            cards[i].cornerBox.AddComponent<CornerBox>().profileNumber = i + 1;
            typeof(GameLogic).GetField("profile" + (i + 1)).SetValue(logic, go);
        }
        for (int i = 0; i < 3; i++)
        {
            cards[i].elementoIzquierda = cards[(i + 2) % 3];
            cards[i].elementoDerecha = cards[(i + 1) % 3];
            cards[i].cornerBox.GetComponent<CornerBox>().cornerBoxIzq = cards[(i + 2) % 3].cornerBox.GetComponent<CornerBox>();
            cards[i].cornerBox.GetComponent<CornerBox>().cornerBoxDer = cards[(i + 1) % 3].cornerBox.GetComponent<CornerBox>();
            cards[i].gameObject.SetActive(false);
        }
        logic.backButton1 = Scenes.Button(ui + "/backButton1", camera, "Volver");
        logic.deleteButton = Scenes.Button(ui + "/deleteButton", camera, "BorrarPerfil");
        logic.copyButton = Scenes.Button(ui + "/copyButton", camera, "CopiarPerfil");
        logic.backButton3 = Scenes.Button(ui + "/backButton3", camera, "Volver");
    }

    // The three buttons for the number of players, each with its pad and keyboard icons.
    static void PlayerSlots(GameLogic logic, GameObject camera, string ui)
    {
        for (int i = 1; i <= 3; i++)
        {
            string path = ui + "/playerNum" + i;
            GameObject go = Scenes.Button(path, camera, "JugarYa");
            PlayerNum slot = Scenes.Get<PlayerNum>(go);
            slot.number = i;
            foreach (string icon in new[] { "mando1", "mando2", "mando3", "teclado" })
                typeof(PlayerNum).GetField(icon).SetValue(slot, Scenes.Make(path + "/" + icon, typeof(MeshRenderer)));
            slot.numeroLabel = Scenes.Make(path + "/numeroLabel", typeof(Texto));
            slot.background = Scenes.Make(path + "/background", typeof(Texto));
            typeof(GameLogic).GetField("playerNum" + i).SetValue(logic, go);
        }
        logic.backButton2 = Scenes.Button(ui + "/backButton2", camera, "Volver");
    }
}
