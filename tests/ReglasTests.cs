/*
 * Unit checks of the game rules that need no scene: experience thresholds and the level cap, stat
 * ceilings by level, worker time bonuses, and room upgrade limits and capacities. The assembly
 * attribute makes every test class here run one at a time. The scene tests share managers reached
 * through static GetInstancia and the scene that Escena drives, and that state would clash if they
 * ran in parallel.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReglasTests
{
    [Fact]
    public void NivelSubeConUmbralesAcumuladosYSeDetieneEnDiezYConElSubeElTopeDeLasEstadisticas()
    {
        Nivel nivel = new Nivel();
        // Twenty-nine points stay below the first threshold of 30; one more reaches level 2, whose
        // next threshold is 180.
        nivel.SumarExp(29);
        Assert.Equal(1, nivel.GetNivelActual());
        nivel.SumarExp(1);
        Assert.Equal(2, nivel.GetNivelActual());
        Assert.Equal(180, nivel.GetExperienciaMaxima());

        // Una ganancia grande cruza varios umbrales en una llamada
        nivel.SumarExp(630 - 30);
        // A total of 630 experience passes the thresholds at 30 and 180 and reaches level 4 within
        // this one call.
        Assert.Equal(4, nivel.GetNivelActual());

        nivel.SumarExp(100000);
        Assert.Equal(10, nivel.GetNivelActual());
        Assert.False(nivel.ComprobarSubirNivel());
        // Once level 10 is reached, experience stops at 18630 instead of the 100630 added up.
        Assert.Equal(18630, nivel.GetExperienciaActual());

        // A stat's ceiling is a tenth of its maximum a level: at it the stat cannot be trained, a level more lets it.
        Estadistica fuerza = new Estadistica(100, 1);
        // With a maximum of 100, level 1 allows 10, so adding 20 stops at 10.
        fuerza.SubirValorEstadistica(20, 1);
        Assert.Equal(10, fuerza.GetValorActual());
        Assert.False(fuerza.ComprobarSubirEstadistica(1));
        Assert.True(fuerza.ComprobarSubirEstadistica(2));
        Assert.Equal(100, fuerza.GetValorMaximoNivel(10));
    }

    [Fact]
    public void ObrerosReducenElTiempoDeLasSalas()
    {
        // One to four workers take 0, 5, 7 and 10% off a room's time; a fifth cannot be hired.
        Assert.Equal(new[] { 0, 5, 7, 10 }, Enumerable.Range(1, 4).Select(n => new Obrero(n).GetBonificacionObrerosActuales()));
        // Three workers take 7% off a room's time, so 10 hours become 9.3.
        Assert.Equal(9.3, new Obrero(3).GetTiempoReducidoBonificacion(10).TotalHours, 3);
        Assert.True(new Obrero(3).DisponeNuevoObrero());
        Assert.False(new Obrero(4).DisponeNuevoObrero());
    }

    [Fact]
    public void SalasTienenSuCapacidadYTechoDeMejora()
    {
        var techos = new Dictionary<Sala, int> { { new Pesas(), 3 }, { new Cardio(), 3 }, { new Meditacion(), 3 }, { new Resistencia(), 3 }, { new Ocio(), 3 }, { new Trono(), 15 } };
        foreach (var par in techos)
        {
            Sala sala = par.Key;
            sala.SetEstaSiendoMejorada(1);
            // The upgrade flag is set only once, yet it ends at 0; the loop stops at each room's
            // ceiling of 3, or 15 for the Trono.
            while (sala.PuedeMejorarSala())
            {
                sala.MejorarSala();
            }
            Assert.Equal(par.Value, sala.GetNivelSala());
            Assert.Equal(0, sala.GetEstaSiendoMejorada());
        }
        Pesas pesas = new Pesas();
        Assert.Equal(2, pesas.GetCapacidadPersonasSala());
        pesas.MejorarSala();
        pesas.MejorarSala();
        // Two upgrades raise Pesas from 2 to 4 people, one more person per level.
        Assert.Equal(4, pesas.GetCapacidadPersonasSala());
        Assert.Equal(1, new Trono().GetCapacidadPersonasSala());
    }
}
