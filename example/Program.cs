// The start: does the engine's part and no more. It builds the scenes "Jogo" and "Game Over" in code,
// presses the keys typed on each line and prints the board; the game itself is the scripts'.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The pieces of the scenes, which the tests also lay out boards with.
public static class Cena
{
    /// <summary>
    /// Layer numbers, not masks: each mask below shifts 1 by them, so the players' stop mask 1
    /// &lt;&lt; 8 | 1 &lt;&lt; 10 | 1 &lt;&lt; 11 | 1 &lt;&lt; 12 comes to 7424.
    /// </summary>
    public const int Paredes = 8, Itens = 9, Jogadores = 10, Buracos = 11, Clientes = 12;
    /// <summary>
    /// Item prefabs indexed by id and filled by CriarItens; Objeto and Fantasma read them, so
    /// CriarItens must run first in any scene that uses them.
    /// </summary>
    public static GameObject[] itens;

    /// <summary>
    /// Builders are only looked up by name when a requested load takes effect, so this must run
    /// before that first frame.
    /// </summary>
    public static void Registrar()
    {
        SceneManager.builders["Jogo"] = Jogo;
        SceneManager.builders["Game Over"] = GameOver;
    }

    public static void Jogo()
    {
        Chao();
        CriarItens();
        // Walls on every edge cell of the 20 by 20 board, from -10 to 9 on each axis, except (0,
        // 9), where Balcao puts the counter.
        for (int x = -10; x < 10; x++)
        {
            for (int z = -10; z < 10; z++)
            {
                if ((x == -10 || x == 9 || z == -10 || z == 9) && (x != 0 || z != 9)) Parede(x, z);
            }
        }
        Parede(-9, 6);
        Parede(-9, 4);
        Controles();
        Jogador(1, -2, 0);
        Jogador(2, 2, 0);
        Buraco(-9, 5, 5, -6);
        Balcao(0, 9);
        Relogio(1, 30);
        Fantasmas(3, 5);
    }

    public static void GameOver()
    {
        GameObject pontos = new GameObject("Pontos");
        pontos.AddComponent<Text>();
        pontos.AddComponent<PontosUI>();
        new GameObject("Jogar de novo").AddComponent<GerenciadorDeCenas>();
    }

    /// <summary>
    /// The center of a cell: (0, 0) gives (0.5, 0.5, 0.5). A height of 0.5 puts a one-high box
    /// right on the floor, whose top is at 0.
    /// </summary>
    public static Vector3 Celula(int x, int z) => new Vector3(x + .5f, .5f, z + .5f);

    // An object with a 1 x 1 x 1 collider at a cell; the board shows it by its name's first letter.
    public static GameObject Peca(string nome, int x, int z, int layer)
    {
        GameObject peca = new GameObject(nome) { layer = layer };
        peca.transform.position = Celula(x, z);
        peca.AddComponent<Collider>();
        return peca;
    }

    /// <summary>
    /// Inactive, so FindObjectsOfType and OverlapSphere skip it and it gets no messages;
    /// Instantiate makes its copies active.
    /// </summary>
    static GameObject Prefab(string nome, int layer)
    {
        GameObject prefab = Peca(nome, 0, 0, layer);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// It carries no collider, so a child never shows on the board.
    /// </summary>
    static GameObject Filho(GameObject pai)
    {
        GameObject filho = new GameObject(pai.name);
        filho.transform.position = pai.transform.position;
        filho.transform.parent = pai.transform;
        return filho;
    }

    public static void Chao()
    {
        // A slab one unit thick whose top is at y 0. It stays off the board: a cell center at y
        // 0.5 lies 0.5 above the slab, beyond Tela's 0.2 radius.
        Collider chao = new GameObject("Chao").AddComponent<Collider>();
        chao.transform.position = new Vector3(0, -.5f, 0);
        chao.size = new Vector3(20, 1, 20);
    }

    public static void Parede(int x, int z) => Peca("#", x, z, Paredes);

    public static void Controles()
    {
        // Player 1 reads the plain axes and player 2 the ones ending in 2, the same names Passo
        // sets.
        new GameObject("InputManager").AddComponent<InputManager>().players = new[]
        {
            new Controls { horizontal = "Horizontal", vertical = "Vertical", interact = "Interact" },
            new Controls { horizontal = "Horizontal2", vertical = "Vertical2", interact = "Interact2" },
        };
    }

    public static GameObject Jogador(int numero, int x, int z)
    {
        GameObject jogador = Peca(numero.ToString(), x, z, Jogadores);
        PlayerManager player = jogador.AddComponent<PlayerManager>();
        player.playerNumber = numero;
        player.movePoint = Filho(jogador).transform;
        player.grafico = Filho(jogador);
        player.grafico.AddComponent<Animator>();
        player.whatStopsMovement = 1 << Paredes | 1 << Jogadores | 1 << Buracos | 1 << Clientes;
        player.whatCanYouMove = 1 << Itens;
        return jogador;
    }

    public static void CriarItens()
    {
        // Select's index becomes the id, so 0 is Abóbora, 1 Caveira and 2 Vela, shown on the board
        // as A, C and V.
        itens = new[] { "Abóbora", "Caveira", "Vela" }.Select((nome, id) => Item(id, nome)).ToArray();
    }

    static GameObject Item(int id, string nome)
    {
        GameObject item = Prefab(nome, Itens);
        item.AddComponent<Item>().itemScriptable = new ItemScriptable { id = id, nome = nome, icone = new Sprite() };
        ObjectManager objeto = item.AddComponent<ObjectManager>();
        objeto.movePoint = Filho(item).transform;
        objeto.whatCanYouMove = 1 << Itens;
        // Unlike a player's, an item's stop mask leaves out holes; the hole layer is its teleport
        // mask instead.
        objeto.whatStopsMovement = 1 << Paredes | 1 << Jogadores | 1 << Clientes;
        objeto.teleportLayer = 1 << Buracos;
        objeto.pessoaLayer = 1 << Clientes;
        Filho(item).AddComponent<ObjectAnimationManager>();
        return item;
    }

    // One of the items, as a ghost would leave it at a cell.
    public static GameObject Objeto(int tipo, int x, int z) => Object.Instantiate(itens[tipo], Celula(x, z), Quaternion.identity);

    public static void Buraco(int x, int z, int saidaX, int saidaZ)
    {
        Teleport buraco = Peca("O", x, z, Buracos).AddComponent<Teleport>();
        buraco.newLocation = new GameObject("saida").transform;
        buraco.newLocation.position = Celula(saidaX, saidaZ);
        buraco.whatCanYouMove = 1 << Itens;
    }

    // The customer's spot, with the two kinds of customer.
    public static void Balcao(int x, int z)
    {
        PessoaManager pessoas = new GameObject("PessoaManager").AddComponent<PessoaManager>();
        pessoas.fila = new GameObject("fila").transform;
        pessoas.fila.position = Celula(x, z);
        pessoas.pessoas = new[] { Cliente("@"), Cliente("&") };
    }

    static GameObject Cliente(string nome)
    {
        GameObject cliente = Prefab(nome, Clientes);
        Pessoa pessoa = cliente.AddComponent<Pessoa>();
        pessoa.spriteRenderer = Filho(cliente).AddComponent<SpriteRenderer>();
        pessoa.nome = Filho(cliente).AddComponent<TextMesh>();
        return cliente;
    }

    public static TimeManager Relogio(float minutos, float segundos)
    {
        TimeManager relogio = new GameObject("TimeManager").AddComponent<TimeManager>();
        relogio.minutos = minutos;
        relogio.segundos = segundos;
        relogio.contador = new GameObject("contador").AddComponent<Text>();
        return relogio;
    }

    public static void Fantasmas(float tempoSpawn, int maximoObjetos)
    {
        Spawn spawn = new GameObject("Spawn").AddComponent<Spawn>();
        spawn.tempoSpawn = tempoSpawn;
        spawn.maximoObjetos = maximoObjetos;
        spawn.fantasma = Fantasma();
    }

    /// <summary>
    /// On layer 0, which no player or item mask includes; its Rigidbody makes the engine drop it,
    /// and whereCantSpawn takes layer numbers, not a mask.
    /// </summary>
    public static GameObject Fantasma()
    {
        GameObject fantasma = Prefab("fantasma", 0);
        fantasma.AddComponent<MeshRenderer>();
        fantasma.AddComponent<Rigidbody>();
        ChecaPosicao checa = fantasma.AddComponent<ChecaPosicao>();
        checa.itens = itens;
        checa.whereCantSpawn = new[] { Paredes, Itens, Jogadores, Buracos, Clientes };
        return fantasma;
    }

    // Holds the typed keys for one frame, then lets half a second of game time pass.
    public static void Passo(string teclas)
    {
        // Key k of wasdeijklo sets axis k % 5, with 2 appended from k 5 on; a, s, j and k give -1,
        // the rest 1. So j sets Horizontal2 to -1, and a later key on the same axis overrides an
        // earlier one.
        string[] eixos = { "Vertical", "Horizontal", "Vertical", "Horizontal", "Interact" };
        foreach (char tecla in teclas)
        {
            int k = "wasdeijklo".IndexOf(tecla);
            if (k >= 0) Input.axes[eixos[k % 5] + (k < 5 ? "" : "2")] = k % 5 == 1 || k % 5 == 2 ? -1 : 1;
        }
        // The keys are held for the first frame only, then cleared; 25 frames of 0.02 s are half a
        // second of game time.
        for (int i = 0; i < 25; i++)
        {
            Engine.Frame();
            Input.axes.Clear();
        }
    }

    public static string Tela()
    {
        string textos = string.Join("\n", Object.FindObjectsOfType<Text>().Select(t => t.text));
        if (SceneManager.activeScene == "Game Over") return textos;
        // Rows run from z 9 at the top down to -10, columns from x -10 to 9. Each cell takes the
        // first letter of the first collider, on any layer, within 0.2 of its center, else '.'; so
        // in Jogo the top-left is the wall at (-10, 9).
        var linhas = Enumerable.Range(-10, 20).Reverse().Select(z => new string(Enumerable.Range(-10, 20)
            .Select(x => Physics.OverlapSphere(Celula(x, z), .2f, ~0).Select(c => c.gameObject.name[0]).DefaultIfEmpty('.').First()).ToArray()));
        return string.Join("\n", linhas) + "\n" + textos + "\nPedido: " + string.Join(", ", Object.FindObjectsOfType<Pessoa>().Select(p => p.nome.text));
    }
}

public static class Program
{
    static void Main()
    {
        // LoadScene only asks; the scene is built as the first frame of the first Passo begins.
        Cena.Registrar();
        SceneManager.LoadScene("Jogo");
        for (string linha; (linha = System.Console.ReadLine()) != null && linha != "q";)
        {
            // On the Game Over screen any line calls MudarCena with Jogo, and its keys are
            // dropped.
            if (SceneManager.activeScene == "Game Over")
            {
                Object.FindObjectsOfType<GerenciadorDeCenas>()[0].MudarCena("Jogo");
                linha = "";
            }
            Cena.Passo(linha);
            System.Console.WriteLine(Cena.Tela() + "\n");
        }
    }
}
