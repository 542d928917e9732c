using System;
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ReglasTests
{
    [Fact]
    public void NivelSubeConUmbralesAcumuladosYSeDetieneEnDiez()
    {
        Nivel nivel = new Nivel();
        nivel.SumarExp(29);
        Assert.Equal(1, nivel.GetNivelActual());
        nivel.SumarExp(1);
        Assert.Equal(2, nivel.GetNivelActual());
        Assert.Equal(180, nivel.GetExperienciaMaxima());

        // Una ganancia grande cruza varios umbrales en una llamada
        nivel.SumarExp(630 - 30);
        Assert.Equal(4, nivel.GetNivelActual());

        nivel.SumarExp(100000);
        Assert.Equal(10, nivel.GetNivelActual());
        Assert.False(nivel.ComprobarSubirNivel());
        Assert.Equal(18630, nivel.GetExperienciaActual());
    }

    [Theory]
    [InlineData(1, 0, 10)]
    [InlineData(2, 5, 9.5)]
    [InlineData(3, 7, 9.3)]
    [InlineData(4, 10, 9)]
    public void ObrerosReducenElTiempoDeLasSalas(int obreros, int bonificacion, double horas)
    {
        Obrero obrero = new Obrero(obreros);
        Assert.Equal(bonificacion, obrero.GetBonificacionObrerosActuales());
        Assert.Equal(horas, obrero.GetTiempoReducidoBonificacion(10).TotalHours, 3);
        Assert.Equal(obreros < 4, obrero.DisponeNuevoObrero());
    }

    [Fact]
    public void SalasTienenSuCapacidadYTechoDeMejora()
    {
        var techos = new Dictionary<Sala, int> { { new Pesas(), 3 }, { new Cardio(), 3 }, { new Meditacion(), 3 }, { new Resistencia(), 3 }, { new Ocio(), 3 }, { new Trono(), 15 } };
        foreach (var par in techos)
        {
            Sala sala = par.Key;
            sala.SetEstaSiendoMejorada(1);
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
        Assert.Equal(4, pesas.GetCapacidadPersonasSala());
        Assert.Equal(1, new Trono().GetCapacidadPersonasSala());
    }
}
