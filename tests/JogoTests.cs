/*
 * Checks the game's scripts by building small boards from the Cena pieces, driving them with
 * Engine.Frame or Cena.Passo, and asserting positions, animator flags, texts, counters and the
 * active scene. Carrega registers the real scenes plus a bare Teste scene of floor, items,
 * controls and counter, then runs one frame so that scene is built before a test adds its own
 * pieces. Loading a scene kills every object, but Input.axes, PlayerPrefs, the scene builders and
 * Spawn.objetosEmCena are static and outlive it, so tests run one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene, lays its board out with the scene pieces of example/ and plays it through the engine stand-in.
public class JogoTests
{
    static void Carrega(string cena)
    {
        Cena.Registrar();
        SceneManager.builders["Teste"] = () =>
        {
            Cena.Chao();
            Cena.CriarItens();
            Cena.Controles();
            Cena.Balcao(0, 9);
        };
        // Static, so a count left by an earlier test is cleared here.
        Spawn.objetosEmCena = 0;
        SceneManager.LoadScene(cena);
        Engine.Frame();
    }

    static void Esta(GameObject objeto, int x, int z) => Assert.Equal(Cena.Celula(x, z), objeto.transform.position);

    [Fact]
    public void CadaJogadorAndaUmaCasaPorTeclaEAParedePara()
    {
        Carrega("Teste");
        GameObject um = Cena.Jogador(1, 0, 0), dois = Cena.Jogador(2, 5, 0);
        Cena.Parede(0, 1);
        Cena.Passo("w");
        Esta(um, 0, 0);
        // Holding the axis for one frame starts the move; the frame after checks the walking flag
        // while it is under way.
        Input.axes["Horizontal"] = 1;
        Engine.Frame();
        Input.axes.Clear();
        Engine.Frame();
        Animator anim = um.GetComponent<PlayerManager>().grafico.GetComponent<Animator>();
        Assert.True(anim.GetBool("Andando"));
        // k is player 2's Vertical2 at -1, taking him to (5, -1); the half second also lets player
        // 1 end at (1, 0), stopped and turned to 90 degrees.
        Cena.Passo("k");
        Assert.False(anim.GetBool("Andando"));
        Esta(um, 1, 0);
        Assert.Equal(90f, anim.transform.rotation.eulerAngles.y);
        Esta(dois, 5, -1);
    }

    [Fact]
    public void EmpurraAFilaDeItensAteUmaParedeOuOitoItens()
    {
        Carrega("Teste");
        GameObject um = Cena.Jogador(1, 0, 0), a = Cena.Objeto(0, 1, 0), b = Cena.Objeto(1, 2, 0);
        Cena.Parede(4, 0);
        GameObject dois = Cena.Jogador(2, 0, -2);
        for (int x = 1; x <= 8; x++) Cena.Objeto(0, x, -2);
        // d and l push both players right: player 1 moves both items along, while player 2 stays
        // put behind eight items in a row.
        Cena.Passo("dl");
        Esta(um, 1, 0);
        Esta(a, 2, 0);
        Esta(b, 3, 0);
        Esta(dois, 0, -2);
        Cena.Passo("d");
        Esta(um, 1, 0);
        Esta(b, 3, 0);
    }

    [Fact]
    public void InteragirPuxaOItem()
    {
        Carrega("Teste");
        GameObject um = Cena.Jogador(1, 0, 0), item = Cena.Objeto(0, 1, 0);
        // e holds Interact while a steps left, so the item follows from (1, 0) to (0, 0).
        Cena.Passo("ea");
        Esta(um, -1, 0);
        Esta(item, 0, 0);
    }

    [Fact]
    public void OBuracoLevaOItemANaoSerQueASaidaEstejaOcupada()
    {
        Carrega("Teste");
        Cena.Buraco(0, 0, 5, 5);
        Cena.Buraco(0, 2, 5, 5);
        Cena.Jogador(1, 2, 0);
        Cena.Jogador(2, 2, 2);
        GameObject a = Cena.Objeto(0, 1, 0), b = Cena.Objeto(1, 1, 2);
        // Player 1 pushes a left from (1, 0) onto the hole at (0, 0), which sends it to (5, 5).
        Cena.Passo("a");
        Esta(a, 5, 5);
        // Player 2 pushes b onto the other hole, whose exit a now fills, so b stays on the hole.
        Cena.Passo("j");
        Esta(b, 0, 2);
    }

    [Fact]
    public void OClienteLevaSoOItemQuePediu()
    {
        Carrega("Teste");
        TimeManager relogio = Cena.Relogio(1, 30);
        Cena.Jogador(1, 0, 6);
        Cena.Jogador(2, 3, 9);
        GameObject a = Cena.Objeto(0, 0, 7), b = Cena.Objeto(1, 2, 9);
        Spawn.objetosEmCena = 2;
        Cena.Passo("j");
        Esta(b, 1, 9);
        Assert.Equal(29.5f, relogio.segundos, 3);
        // Player 1 pushes a up toward the counter; then a is gone, the clock reads 39 seconds, one
        // object is left and the remaining customer shows Caveira, b's name.
        Cena.Passo("w");
        Assert.True(a == null);
        Assert.Equal(39f, relogio.segundos, 3);
        Assert.Equal(1, Spawn.objetosEmCena);
        Assert.Equal("Caveira", Object.FindObjectsOfType<Pessoa>().Single().nome.text);
    }

    [Fact]
    public void OClienteMostraOPrimeiroPedidoENinguemSemPedidos()
    {
        Carrega("Teste");
        Cena.Relogio(1, 30);
        Cena.Jogador(1, 0, 6);
        Engine.Frame();
        Assert.Empty(Object.FindObjectsOfType<Pessoa>());
        ItemScriptable pedido = Cena.Objeto(2, 0, 7).GetComponent<Item>().itemScriptable;
        Engine.Frame();
        Pessoa cliente = Object.FindObjectsOfType<Pessoa>().Single();
        Assert.Equal(pedido.nome, cliente.nome.text);
        // The customer shows the very name and Sprite object of the item just placed.
        Assert.Same(pedido.icone, cliente.spriteRenderer.sprite);
        Cena.Passo("w");
        Assert.Empty(Object.FindObjectsOfType<Pessoa>());
    }

    [Fact]
    public void FantasmasEscondidosAparecemNoAltoAteOMaximo()
    {
        Carrega("Teste");
        Spawn.objetosEmCena = 2;
        Cena.Fantasmas(.7f, 2);
        Cena.Passo("");
        Cena.Passo("");
        ChecaPosicao fantasma = Object.FindObjectsOfType<ChecaPosicao>().Single();
        Assert.False(fantasma.GetComponent<MeshRenderer>().enabled);
        // After one second a single ghost exists, hidden and more than 5 units up.
        Assert.True(fantasma.transform.position.y > 5);
        for (int i = 0; i < 4; i++) Cena.Passo("");
        Assert.Equal(2, Spawn.objetosEmCena);
        Assert.Equal(2, Object.FindObjectsOfType<ChecaPosicao>().Length + Object.FindObjectsOfType<Item>().Length);
    }

    [Fact]
    public void OFantasmaViraItemNoChaoECaiDeNovoDaParede()
    {
        Carrega("Teste");
        Cena.Parede(3, 3);
        GameObject fantasma = Cena.Fantasma();
        // One ghost drops from 1 above cell (0, 0), another from above the wall at (3, 3).
        Object.Instantiate(fantasma, Cena.Celula(0, 0) + new Vector3(0, 1, 0), Quaternion.identity);
        Object.Instantiate(fantasma, Cena.Celula(3, 3) + new Vector3(0, 1, 0), Quaternion.identity);
        for (int i = 0; i < 10; i++) Engine.Frame();
        // The first has become an item at the cell center, and the one over the wall is high up
        // again.
        Assert.Equal(Cena.Celula(0, 0), Object.FindObjectsOfType<Item>().Single().transform.position);
        Assert.True(Object.FindObjectsOfType<ChecaPosicao>().Single().transform.position.y > 5);
    }

    [Fact]
    public void OItemGira()
    {
        Carrega("Teste");
        Cena.Objeto(0, 0, 0);
        Transform grafico = Object.FindObjectsOfType<ObjectAnimationManager>().Single().transform;
        Engine.Frame();
        Assert.NotEqual(default, grafico.rotation.eulerAngles);
    }

    [Fact]
    public void ORelogioContaESalvaOsPontosNoFim()
    {
        Carrega("Teste");
        TimeManager relogio = Cena.Relogio(0, 1);
        Engine.Frame();
        Assert.Equal("00:01\nPontos: 0", relogio.contador.text);
        // Three half-second steps outlast the one second on the clock, reach Game Over and save 1
        // as Pontos.
        Cena.Passo("");
        Cena.Passo("");
        Cena.Passo("");
        Assert.Equal("Game Over", SceneManager.activeScene);
        Assert.Equal(1, PlayerPrefs.GetFloat("Pontos"), 1);
    }

    [Fact]
    public void GameOverMostraOsPontos()
    {
        PlayerPrefs.SetFloat("Pontos", 42);
        Carrega("Game Over");
        Assert.Equal("Pontuação: 42", Object.FindObjectsOfType<Text>().Single().text);
    }

    [Fact]
    public void OBotaoDoGameOverComecaOJogoDeNovo()
    {
        Carrega("Jogo");
        TimeManager velho = TimeManager.Instance;
        Carrega("Game Over");
        Object.FindObjectsOfType<GerenciadorDeCenas>().Single().MudarCena("Jogo");
        Engine.Frame();
        Assert.True(TimeManager.Instance != velho && TimeManager.Instance != null);
        Assert.True(InputManager.Instance != null && PessoaManager.Instance != null);
        string contador = TimeManager.Instance.contador.text;
        Cena.Passo("");
        Assert.NotEqual(contador, TimeManager.Instance.contador.text);
    }
}
